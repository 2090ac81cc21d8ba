// Stand-in for the anti-cheat library's obscured types: a small working replacement, not the real
// library. Each value is kept XOR-ed with a random key (float via its bit pattern), converts
// implicitly both ways and goes through System.Text.Json as its plain value.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CodeStage.AntiCheat.ObscuredTypes {
	public interface IObscured<TSelf, V> where TSelf : IObscured<TSelf, V> {
		V Plain { get; }
		static abstract TSelf From(V value);
	}

	/// <summary>Writes and reads an obscured value as its plain value.</summary>
	public sealed class ObscuredJsonConverter<T, V> : JsonConverter<T> where T : IObscured<T, V> {
		public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
			return T.From(JsonSerializer.Deserialize<V>(ref reader, options));
		}
		public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) {
			JsonSerializer.Serialize(writer, value.Plain, options);
		}
	}

	[Serializable, JsonConverter(typeof(ObscuredJsonConverter<ObscuredInt, int>))]
	public struct ObscuredInt : IObscured<ObscuredInt, int>, IEquatable<ObscuredInt>, IFormattable {
		int key, hidden;
		ObscuredInt(int value) { key = Random.Shared.Next(); hidden = value ^ key; }
		public int Plain { get { return hidden ^ key; } }
		public static ObscuredInt From(int value) { return new ObscuredInt(value); }
		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		/// <summary>
		/// Reading the value back only XORs hidden with key and checks nothing; the real library's
		/// ObscuredInt can also compare it with a fake copy and report tampering to its cheating
		/// detector, which this stub never does.
		/// </summary>
		public static implicit operator int(ObscuredInt o) { return o.hidden ^ o.key; }
		public static ObscuredInt operator ++(ObscuredInt o) { return new ObscuredInt(o.Plain + 1); }
		public static ObscuredInt operator --(ObscuredInt o) { return new ObscuredInt(o.Plain - 1); }
		public bool Equals(ObscuredInt other) { return Plain == other.Plain; }
		public override bool Equals(object obj) { return obj is ObscuredInt o && Equals(o); }
		public override int GetHashCode() { return Plain.GetHashCode(); }
		public override string ToString() { return Plain.ToString(); }
		public string ToString(string format) { return Plain.ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return Plain.ToString(format, provider); }
	}

	[Serializable, JsonConverter(typeof(ObscuredJsonConverter<ObscuredLong, long>))]
	public struct ObscuredLong : IObscured<ObscuredLong, long>, IEquatable<ObscuredLong>, IFormattable {
		long key, hidden;
		ObscuredLong(long value) { key = Random.Shared.NextInt64(); hidden = value ^ key; }
		public long Plain { get { return hidden ^ key; } }
		public static ObscuredLong From(long value) { return new ObscuredLong(value); }
		public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
		public static implicit operator long(ObscuredLong o) { return o.hidden ^ o.key; }
		public static ObscuredLong operator ++(ObscuredLong o) { return new ObscuredLong(o.Plain + 1); }
		public static ObscuredLong operator --(ObscuredLong o) { return new ObscuredLong(o.Plain - 1); }
		public bool Equals(ObscuredLong other) { return Plain == other.Plain; }
		public override bool Equals(object obj) { return obj is ObscuredLong o && Equals(o); }
		public override int GetHashCode() { return Plain.GetHashCode(); }
		public override string ToString() { return Plain.ToString(); }
		public string ToString(string format) { return Plain.ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return Plain.ToString(format, provider); }
	}

	[Serializable, JsonConverter(typeof(ObscuredJsonConverter<ObscuredFloat, float>))]
	public struct ObscuredFloat : IObscured<ObscuredFloat, float>, IEquatable<ObscuredFloat>, IFormattable {
		int key, hidden;
		ObscuredFloat(float value) { key = Random.Shared.Next(); hidden = BitConverter.SingleToInt32Bits(value) ^ key; }
		public float Plain { get { return BitConverter.Int32BitsToSingle(hidden ^ key); } }
		public static ObscuredFloat From(float value) { return new ObscuredFloat(value); }
		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat o) { return o.Plain; }
		public static ObscuredFloat operator ++(ObscuredFloat o) { return new ObscuredFloat(o.Plain + 1f); }
		public static ObscuredFloat operator --(ObscuredFloat o) { return new ObscuredFloat(o.Plain - 1f); }
		public bool Equals(ObscuredFloat other) { return Plain.Equals(other.Plain); }
		public override bool Equals(object obj) { return obj is ObscuredFloat o && Equals(o); }
		public override int GetHashCode() { return Plain.GetHashCode(); }
		public override string ToString() { return Plain.ToString(); }
		public string ToString(string format) { return Plain.ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return Plain.ToString(format, provider); }
	}

	[Serializable, JsonConverter(typeof(ObscuredJsonConverter<ObscuredBool, bool>))]
	public struct ObscuredBool : IObscured<ObscuredBool, bool>, IEquatable<ObscuredBool> {
		int key, hidden;
		ObscuredBool(bool value) { key = Random.Shared.Next(); hidden = (value ? 1 : 0) ^ key; }
		public bool Plain { get { return (hidden ^ key) != 0; } }
		public static ObscuredBool From(bool value) { return new ObscuredBool(value); }
		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool o) { return o.Plain; }
		public bool Equals(ObscuredBool other) { return Plain == other.Plain; }
		public override bool Equals(object obj) { return obj is ObscuredBool o && Equals(o); }
		public override int GetHashCode() { return Plain.GetHashCode(); }
		public override string ToString() { return Plain.ToString(); }
	}
}
