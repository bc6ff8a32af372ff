/*
 * Parses stack trace text line by line into method signatures and joins the first frames into one
 * compact string that is used for hashing. GetCleanExceptionMessage runs GetMethodsFrom, which
 * calls ExtractMethodSignature for each frame line, and then FormatExceptionMessage. Method and
 * parameter names made only of short dot-separated segments are replaced by fixed tokens, so such
 * frames produce the same text whatever their exact short names are. The class keeps no state
 * between calls.
 */
using System.Text.RegularExpressions;
using Core.Container;

namespace Core.Tools.Application.Exceptions;

[Export(InstanceKind.Singleton, typeof(IStackTraceParser))]
public class StackTraceParser : IStackTraceParser
{
    /// <summary>
    /// Fixed substitutes used when a name counts as encrypted under IsStringEncrypted.
    /// </summary>
    const string EncryptedMethodToken = "M";
    const string EncryptedParameterToken = "P";

    public IEnumerable<IMethodSignature> GetMethodsFrom(string? stackTrace, bool replaceEncryptedNames)
    {
        if (stackTrace == null)
        {
            return Enumerable.Empty<IMethodSignature>();
        }

        // Only lines containing both parentheses count as frames. ToArray evaluates eagerly, so
        // the result can be enumerated again without re-parsing.
        return stackTrace.Split(new[]{Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries)
            .Where(s => s.Contains("(") && s.Contains(")"))
            .Select(s => ExtractMethodSignature(s, replaceEncryptedNames))
            .ToArray();
    }

    public string GetCleanExceptionMessage(string stackTrace, int linesToTake)
    {
        return FormatExceptionMessage(GetMethodsFrom(stackTrace, true), linesToTake);
    }

    public IMethodSignature ExtractMethodSignature(string s, bool replaceEncryptedNames)
    {
        const string MethodNameWithParametersGroupName = "MethodName";
        const string ParametersGroupName = "Param";
        
        // The pattern expects a leading word and whitespace, then the method name up to the
        // opening parenthesis. After that, for each parameter, it captures the type name into
        // Param and skips the parameter name and comma that follow. A new Regex is built on every
        // call.
        var regex = new Regex(
            @"[\w]+[\s]+(?<" + MethodNameWithParametersGroupName + @">.+)?[\(]([^a-z\s]*(?<" + ParametersGroupName + @">[\w]+)[^a-z\s]*\s[\w\,]*\s?)*[\)]",
            RegexOptions.IgnoreCase);
        var match = regex.Match(s);

        var methodName = match.Groups[MethodNameWithParametersGroupName].Value;
        // Every capture of the repeated group is kept, so "at A.B(String s, Int32 n)" yields
        // String and Int32. If the line does not match, the name is empty and the list is empty.
        var parameters = match.Groups[ParametersGroupName].Captures.OfType<object>().Select(capture => (capture.ToString() ?? string.Empty));

        // Replacement is applied to the method name and to each parameter separately, each with
        // its own token.
        if (replaceEncryptedNames)
        {
            methodName = ReplaceEncryptedNamesByTokens(methodName, EncryptedMethodToken);
            parameters = parameters.Select(parameter => ReplaceEncryptedNamesByTokens(parameter, EncryptedParameterToken));
        }
        
        return new MethodSignature(methodName, parameters.ToArray());
    }

    string ReplaceEncryptedNamesByTokens(string originalName, string encryptedToken)
    {
        if (IsStringEncrypted(originalName))
        {
            return encryptedToken;
        }

        return originalName;
    }

    bool IsStringEncrypted(string name)
    {
        var words = name.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
        // Splitting on dots makes "a.bc.d" encrypted but "Foo.Run" not. An empty name has no
        // words, so All returns true and it is replaced by the token too.
        return words.All(s => s.Length <= 3);
    }

    public static string FormatExceptionMessage(IEnumerable<IMethodSignature> methodSignatures, int linesToTake)
    {
        // Frames are concatenated with no separator, and only the first linesToTake are used; a
        // zero or negative count gives an empty string.
        return string.Join("", methodSignatures
            .Take(linesToTake)
            .Select(ConvertToLanguageInvariantLine));
    }

    public static IStackTraceParser Create()
    {
        return new StackTraceParser();
    }

    /// <summary>
    /// Omits the "Parameters:" label that MethodSignature.ToString uses, giving text such as
    /// "Foo.Run(String, P)".
    /// </summary>
    public static string ConvertToLanguageInvariantLine(IMethodSignature methodSignature) =>
        (methodSignature.Name ?? string.Empty) + "(" + string.Join(", ", methodSignature.Parameters) + ")";
}
