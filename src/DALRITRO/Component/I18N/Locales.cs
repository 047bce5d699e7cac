/*
 * Declares the default locale code as a compile-time constant.
 */
namespace DALRITRO.Component.I18N
{
    public static class Locales
    {
        public const string DEFAULT_LOCALE = "en";
    }
}
