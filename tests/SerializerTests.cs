/*
 * Round-trips generated F* types through FOutputStream and FInputStream in the PORTAL context and
 * compares JSON snapshots of what was sent and what came back. Filled gives every field a value
 * unique to its position, so a field read out of order shows up in the comparison. Static round
 * trips need the type to read back, while dynamic ones carry the type in the stream. The tests
 * also cover nulls, empty lists, primitive widths, enums and collections, and input that is cut
 * short or unknown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using DALRITRO.Serializer;
using Gen;
using Xunit;

namespace Dalritro.Tests
{
    public class SerializerTests
    {
        /// <summary>
        /// The generated types keep their data in public fields, which System.Text.Json skips
        /// unless IncludeFields is set.
        /// </summary>
        private static readonly JsonSerializerOptions Fields = new JsonSerializerOptions { IncludeFields = true };

        private static string Json(object value)
        {
            // Serializing by the runtime type keeps fields of derived types that a base-typed
            // reference would drop.
            return JsonSerializer.Serialize(value, value.GetType(), Fields);
        }

        private static FUUID Id(int n)
        {
            // All four parts differ and include int.MaxValue - n, so swapped or truncated parts
            // change the JSON.
            return new FUUID { leastSigBits1 = n, leastSigBits2 = -n, mostSigBits1 = n * 3, mostSigBits2 = int.MaxValue - n };
        }

        /// <summary>Gives every field its own value, so a field read in another's place shows.</summary>
        private static object Filled(Type type)
        {
            object value = Activator.CreateInstance(type);
            // The first field gets n = 2, the second n = 3, so the second field's values are 3007,
            // 30000000000L, 3.25f, 3.125, "s3 ü", and so on.
            int n = 1;
            foreach (FieldInfo f in type.GetFields())
            {
                n++;
                Type t = f.FieldType;
                // Nullable enums are filled through their underlying enum type.
                Type enumType = Nullable.GetUnderlyingType(t) ?? t;
                if (t == typeof(int)) f.SetValue(value, n * 1000 + 7);
                else if (t == typeof(long)) f.SetValue(value, n * 10000000000L);
                else if (t == typeof(float)) f.SetValue(value, n + 0.25f);
                else if (t == typeof(double)) f.SetValue(value, n + 0.125);
                else if (t == typeof(bool)) f.SetValue(value, n % 2 == 0);
                else if (t == typeof(string)) f.SetValue(value, "s" + n + " ü");
                else if (t == typeof(FUUID)) f.SetValue(value, Id(n));
                else if (enumType.IsEnum) f.SetValue(value, Enum.GetValues(enumType).GetValue(n % Enum.GetValues(enumType).Length));
                else if (t == typeof(List<FUUID>)) f.SetValue(value, new List<FUUID> { Id(n), null });
                else if (t == typeof(List<int>)) f.SetValue(value, new List<int> { n, -n });
                else if (t == typeof(string[])) f.SetValue(value, new[] { "a" + n, null, "" });
            }
            // Field types not listed above keep their defaults.
            return value;
        }

        /// <summary>
        /// A static write needs the type at read time, while a dynamic write records it in the
        /// stream.
        /// </summary>
        private static object RoundTrip(object value, bool dynamic = false)
        {
            var output = new FOutputStream(SerializerContext.PORTAL);
            if (dynamic) output.WriteDynamicObject(value); else output.WriteStaticObject((FObject) value);
            var input = new FInputStream(output.ToArray(), SerializerContext.PORTAL);
            return dynamic ? input.ReadDynamicObject() : input.ReadStaticObject(value.GetType());
        }

        [Theory]
        [InlineData(typeof(FUser))]
        [InlineData(typeof(FConfigUpdate))]
        [InlineData(typeof(FUserSettings))]
        [InlineData(typeof(FPublicTowersListItem))]
        [InlineData(typeof(FTowerWinnersUpdate))]
        [InlineData(typeof(FFileContent))]
        [InlineData(typeof(FPurchaseResult))]
        [InlineData(typeof(FUUID))]
        public void EveryFieldComesBackInItsPlace(Type type)
        {
            object sent = Filled(type);
            // Equal JSON means every field came back with its own value.
            Assert.Equal(Json(sent), Json(RoundTrip(sent)));
        }

        [Fact]
        public void UpdateItemsKeepTheirOwnTypes()
        {
            var sent = new FUpdate
            {
                items = new List<FBaseItemUpdate>
                {
                    new FMapFeatures
                    {
                        towers = new List<FMapTower> { (FMapTower) Filled(typeof(FMapTower)) },
                        users = new List<FMapUser> { (FMapUser) Filled(typeof(FMapUser)), (FMapUser) Filled(typeof(FMapUser)) }
                    },
                    (FConfigUpdate) Filled(typeof(FConfigUpdate)),
                    new FBanUpdate { fullBan = true },
                    new FUpdateBoolean { value = true }
                }
            };
            var got = (FUpdate) RoundTrip(sent, true);
            // Each item's runtime type name is compared along with its JSON, so a subclass read
            // back as its base type would fail.
            Assert.Equal(sent.items.ConvertAll(i => i.GetType().Name + Json(i)), got.items.ConvertAll(i => i.GetType().Name + Json(i)));
        }

        [Fact]
        public void NullsPrimitivesAndEnumsRoundTripAsDynamicObjects()
        {
            var values = new object[] { null, "text", "", 5, 6L, 1.5f, 2.25, true, (sbyte) -7, (short) -300, FBanReason.ADMIN_BAN, FUserGender.FEMALE, Id(9),
                new List<object> { Filled(typeof(FSimpleUser)), null, (short) 2 }, new HashSet<object> { "a", 3L }, new Dictionary<object, object> { { "k", Id(4) }, { 5, null } } };
            var output = new FOutputStream(SerializerContext.PORTAL);
            foreach (object value in values) output.WriteDynamicObject(value);
            var input = new FInputStream(output.ToArray(), SerializerContext.PORTAL);
            foreach (object value in values)
            {
                object got = input.ReadDynamicObject();
                // Type identity is checked as well, so sbyte, short and long do not come back
                // widened.
                Assert.Equal(value?.GetType(), got?.GetType());
                Assert.Equal(value == null ? "null" : Json(value), got == null ? "null" : Json(got));
            }
            // An sbyte[] written dynamically comes back as a List<object> of sbyte values.
            Assert.Equal(new List<object> { (sbyte) -1, (sbyte) 2 }, Assert.IsType<List<object>>(RoundTrip(new sbyte[] { -1, 2 }, true)));

            var empty = (FUpdate) RoundTrip(new FUpdate(), true);
            // A null list is read back as null, while an empty list is read back as empty, not
            // null.
            Assert.Null(empty.items);
            var features = (FMapFeatures) RoundTrip(new FMapFeatures { towers = new List<FMapTower>() });
            Assert.Empty(features.towers);
            Assert.Null(features.users);
            var user = (FUser) RoundTrip(new FUser());
            Assert.Null(user.userId);
            Assert.Null(user.username);
            Assert.Null(((FPublicTowersListItem) RoundTrip(new FPublicTowersListItem())).usersInChallenge);
        }

        [Fact]
        public void TruncatedOrUnknownInputThrows()
        {
            var output = new FOutputStream(SerializerContext.PORTAL);
            output.WriteStaticObject(Filled(typeof(FUser)) as FObject);
            byte[] bytes = output.ToArray();
            // Dropping the last byte makes the reader run out of data and throw
            // EndOfStreamException.
            Array.Resize(ref bytes, bytes.Length - 1);
            Assert.Throws<EndOfStreamException>(() => new FInputStream(bytes, SerializerContext.PORTAL).ReadStaticObject(typeof(FUser)));
            // A single byte the reader does not recognise as a type tag gives ArgumentException.
            Assert.Throws<ArgumentException>(() => new FInputStream(new byte[] { 120 }, SerializerContext.PORTAL).ReadDynamicObject());
        }
    }
}
