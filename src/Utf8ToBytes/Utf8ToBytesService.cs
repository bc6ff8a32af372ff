/*
 * Encodes a string as UTF-8 without a byte-order mark; a null input makes GetBytes throw
 * ArgumentNullException.
 */
using System.Text;
using Core.Container;

namespace Core.Tools.Utf8ToBytes
{
    [Export(InstanceKind.Singleton, typeof(IUtf8ToBytesService))]
    public class Utf8ToBytesService : IUtf8ToBytesService
    {

        public byte[] GetBytes(string input)
        {
            return Encoding.UTF8.GetBytes(input);
        }
    }
}
