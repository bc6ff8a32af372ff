/*
 * Checks the stack-trace parser, the numeric error codes built from exceptions and the exception
 * extensions. Exceptions are produced by really throwing through Thrower and catching the result,
 * so they carry real stack traces.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Core.Tools.Application.Exceptions;
using Core.Tools.Extensions;

namespace Core.Tools.Tests;

public class StackTraceTests
{
    [Fact]
    public void Parsed_frames_give_method_names_parameter_types_and_a_stable_error_code()
    {
        var parser = TestApp.Resolve<IStackTraceParser>();
        var first = ThrowFromThrower(1);
        // Both exceptions come from the same frames but carry different messages, so a matching
        // code shows that the code ignores the message.
        var second = ThrowFromThrower(2);

        var frame = parser.GetMethodsFrom(first.StackTrace, false).First();
        var code = NumericHashService.Create().CalculateHashCode(first);

        Assert.EndsWith($"{nameof(StackTraceTests)}.{nameof(Thrower)}", frame.Name);
        Assert.Equal(new[] { "Int32", "String" }, frame.Parameters);
        // Wrapping in an AggregateException does not change the code, while a different exception
        // thrown from a different place does.
        Assert.Equal(code, NumericHashService.Create().CalculateHashCode(new AggregateException(second)));
        Assert.NotEqual(code, NumericHashService.Create().CalculateHashCode(Catch(() => throw new IOException())));
        Assert.True(code.Length <= 8 && code.All(char.IsDigit));
    }

    [Fact]
    public void Obfuscated_frames_are_replaced_by_tokens_and_hashes_follow_their_formula()
    {
        var parser = TestApp.Resolve<IStackTraceParser>();
        var stackTrace = "   at a.bC.d(eF g, Int32 h)" + Environment.NewLine + "no frame here" + Environment.NewLine + "   at Sample.Method(String x)";

        Assert.Equal(new[] { "a.bC.d, Parameters: (eF, Int32)", "Sample.Method, Parameters: (String)" },
                     parser.GetMethodsFrom(stackTrace, false).Select(signature => signature.ToString()));
        // The frame with short mixed-case names is written as M, with P for its unfamiliar
        // parameter type and Int32 kept, and the frames are joined with no separator; a limit of 1
        // keeps just the first frame.
        Assert.Equal("M(P, Int32)Sample.Method(String)", parser.GetCleanExceptionMessage(stackTrace, 5));
        Assert.Equal("M(P, Int32)", parser.GetCleanExceptionMessage(stackTrace, 1));
        Assert.Empty(parser.GetMethodsFrom(null, true));
        // Fixed hash values pin the formula, so any change to it fails here.
        Assert.Equal(460u, NumbericHashCalculator.CalculateHash("A"));
        Assert.Equal(1u, NumbericHashCalculator.CalculateHash(""));
        Assert.Equal(67894321u, NumbericHashCalculator.CompositeHash(123456789, 987654321));
    }

    [Fact]
    public void Exception_extensions_unwrap_and_find_inner_exceptions()
    {
        var inner = new ArgumentException("inner");
        var outer = new InvalidOperationException("outer", inner);

        // Nested AggregateExceptions are unwrapped down to the first exception that is not one; a
        // plain exception comes back as itself.
        Assert.Same(outer, new AggregateException(new AggregateException(outer)).GetRealException());
        Assert.Same(outer, outer.GetRealException());
        Assert.Same(inner, outer.FindInnerException<ArgumentException>());
        Assert.Null(outer.FindInnerException<IOException>());
        Assert.Equal(new Exception[] { outer, inner }, outer.EnumerateInnerExceptions());
        // Disk-full detection needs an IOException; the message alone is not enough.
        Assert.True(new IOException("Disk full").IsDiskFullException());
        Assert.False(new Exception("Disk full").IsDiskFullException());
        Assert.Throws<ArgumentNullException>(() => ((object?)null)!.ThrowArgumentNullExceptionIfNull("parameter"));
    }

    private static Exception ThrowFromThrower(int value) => Catch(() => Thrower(value, "text"));

    private static Exception Catch(Action action)
    {
        try
        {
            action();
        }
        catch (Exception exception)
        {
            return exception;
        }

        // Reached only when the action did not throw; this exception is thrown, not returned.
        throw new InvalidOperationException("Nothing was thrown");
    }

    /// <summary>
    /// Keeps Thrower as its own frame, so the parser finds its name and parameters.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void Thrower(int value, string text)
    {
        throw new InvalidOperationException($"{value} {text}");
    }
}
