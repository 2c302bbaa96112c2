using System;
using System.IO;
using System.Runtime.Serialization;

namespace Pelvevel.InfoRetrieval.Tests
{
    /// <summary>
    /// Sends a value through DataContractSerializer and back, as the search service does.
    /// </summary>
    internal static class Wire
    {
        public static T RoundTrip<T>(T value, params Type[] knownTypes)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T), knownTypes);
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
