// Stand-in for the Obvevia serializer library, which no package registry serves: it writes an
// object to a file and reads it back, as SOAP XML, or in binary when the flag says so.
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;

namespace Obvevia
{
	public class Serializer
	{
		public static void SerializeObject(object obj, string fileName, bool binary)
		{
			using(FileStream stream = new FileStream(fileName, FileMode.Create))
				Formatter(binary).Serialize(stream, obj);
		}

		public static object DeSerializeObject(string fileName, bool binary)
		{
			using(FileStream stream = new FileStream(fileName, FileMode.Open))
				return Formatter(binary).Deserialize(stream);
		}

		private static IFormatter Formatter(bool binary)
		{
			if(binary)
				return new BinaryFormatter();
			return new SoapFormatter();
		}
	}
}
