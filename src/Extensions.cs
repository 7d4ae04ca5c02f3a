/*
 * Makes a deep copy of any object by serializing it with XmlSerializer into a memory stream and
 * reading it back.
 */
using System.IO;
using System.Xml.Serialization;

namespace VS2ThemeEditor
{
    public static class Extensions
    {
        #region Extension Methods

        /// <summary>
        /// Will clone an objects by serializing it.
        /// </summary>
        public static T Clone<T>(this T source)
        {
            // A null source gives default(T) without touching the serializer.
            if (ReferenceEquals(source, null))
            {
                return default(T);
            }

            // The serializer is built for the runtime type, so a derived object comes back as that
            // derived type; only what XmlSerializer writes is copied.
            var serializer = new XmlSerializer(source.GetType());
            Stream stream = new MemoryStream();
            using (stream)
            {
                serializer.Serialize(stream, source);
                // The stream has to be rewound, or Deserialize would start reading at its end.
                stream.Seek(0, SeekOrigin.Begin);
                return (T) serializer.Deserialize(stream);
            }
        }
        
        #endregion
    }
}
