using System.IO;

namespace Core.Tools.Exceptions
{
    /// <summary>
    /// IOException subtype with only a parameterless constructor, so it carries the default
    /// message.
    /// </summary>
    public class ProbablyDiskFullIOException : IOException
    {
        public ProbablyDiskFullIOException()
        {
            
        }
    }
}
