/*
 * Returns a string of four spaces per indent level, built once for each level and cached; for
 * example, level 2 gives eight spaces.
 */
using System.Collections.Generic;
using Core.Tools.Extensions;

namespace Core.Tools.Application.Instrumentation.Performance
{
    public class IndentCache
    {
        private readonly Dictionary<int, string> _indentCache = new Dictionary<int, string>();
        
        public string GetIndent(int level)
        {
            return _indentCache.GetOrCreateItem(level, () => new string(' ', checked(level * 4)));
        }
    }
}
