/*
 * Contract for types that read from FInputStream and write to FOutputStream themselves.
 */
namespace DALRITRO.Serializer
{
	public interface FObject
	{
		void ReadExternal(FInputStream stream);

		void WriteExternal(FOutputStream stream);
	}
}
