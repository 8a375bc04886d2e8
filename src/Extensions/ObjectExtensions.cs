namespace Renlerix.Enterprise.Infrastructure.Extensions {
	using System.IO;
	using System.Text;
	using System.Linq;
	using System.Runtime.Serialization.Formatters.Binary;

	public static class ObjectExtensions {
		/// <summary>
		/// Creates a deep clone of an object.
		/// </summary>
		/// <typeparam name="T">The object type.</typeparam>
		/// <param name="value">The object to clone.</param>
		/// <returns>A deeply cloned copy of the object.</returns>
		/// <remarks>
		/// This method serializes the object to a memory stream, and then it deserializes
		/// it back into a new object.
		/// </remarks>
		public static T CloneThroughSerialization<T>(this T value) {
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			using (MemoryStream memoryStream = new MemoryStream()) {
				binaryFormatter.Serialize(memoryStream, value);
				memoryStream.Position = 0;
				return (T)binaryFormatter.Deserialize(memoryStream);
			}
		}

		/// <summary>
		/// Deserializes an object from a string
		/// </summary>
		/// <typeparam name="T">The type.</typeparam>
		/// <param name="text">The text.</param>
		/// <returns>A T if the string could be deserialized into one; otherwise the default value.</returns>
		public static T DeserializeFromString<T>(this string text) {
			BinaryFormatter binaryFormatter = new BinaryFormatter();

			byte[] buffer = new byte[text.Length];
			for (int index = 0; index < text.Length; index++) {
				buffer[index] = (byte)text[index];
			}

			using (MemoryStream memoryStream = new MemoryStream(buffer)) {
				object result = binaryFormatter.Deserialize(memoryStream);
				if (result is T) {
					return (T)result;
				}
				return default(T);
			}
		}

		/// <summary>
		/// Serializes an object to a string
		/// </summary>
		/// <param name="value">The object to serialize.</param>
		public static string SerializeToString(this object value) {
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			using (MemoryStream memoryStream = new MemoryStream()) {
				binaryFormatter.Serialize(memoryStream, value);

				byte[] buffer = memoryStream.ToArray();
				StringBuilder sb = new StringBuilder(buffer.Length);
				for (int index = 0; index < buffer.Length; index++) {
					sb.Append((char)buffer[index]);
				}
				return sb.ToString();
			}
		}
	}
}
