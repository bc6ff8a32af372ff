/*
 * Checks the logging layer by capturing console output: layer logger factories, the console and
 * relay loggers, test-tool exceptions, time logs, stopwatch measurements and the error reporter.
 * Each test opens a ConsoleCapture first and asserts on the captured lines, mostly on their end or
 * on the part after "|DummyLogger|", because the text before it varies. Tests that switch
 * TestTools on switch it off again in a finally block, since that state is process-wide.
 */
using Core.Tools.Application.Configuration;
using Core.Tools.Application.Instrumentation;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Application.Instrumentation.Performance;
using Core.Tools.Exceptions;

namespace Core.Tools.Tests;

public class LoggingTests
{
    [Fact]
    public void Layer_loggers_carry_the_layer_and_its_version_and_write_to_the_console()
    {
        using var console = new ConsoleCapture();
        var loggerFactory = LoggerFactory.GetLoggerFactory("Layer");

        loggerFactory.GetLogger("Foo").Info("hello {0}", 5);
        // The logger written at version 0 keeps "Layer#0" in its output, while loggers taken after
        // the increment carry "Layer#1"; the root logger's name has no version.
        loggerFactory.IncrementVersion();

        Assert.Equal("Layer#1: LoggingTests", loggerFactory.GetLogger<LoggingTests>().Name);
        Assert.Equal("Layer", loggerFactory.GetRootLogger().Name);
        Assert.EndsWith("|DummyLogger|Info|Layer#0: Foo|hello 5", console.Lines.Single());
    }

    [Fact]
    public void Console_logger_formats_arguments_and_writes_exceptions_and_crashes()
    {
        using var console = new ConsoleCapture();
        var logger = new ConsoleLogger("Name");

        // An exception plus a format gives three entries: the formatted message ("x 5"), then the
        // exception's message, then an empty entry.
        logger.Info(new InvalidOperationException("boom"), "x {0}", 5);
        // Without arguments the braces are written as they stand.
        logger.Warn("{literal}");
        // A crash adds a separate "CRASH" entry before the message.
        logger.Error("failed", isCrash: true);

        Assert.Equal(new[] { "Info|Name|x 5", "Info|Name|boom", "Info|Name|", "Warn|Name|{literal}", "Error|Name|CRASH", "Error|Name|failed" },
                     console.Lines.Select(line => line.Split("|DummyLogger|")[1]));
    }

    [Fact]
    public void Relay_logger_writes_through_the_strategy_it_is_switched_to()
    {
        using var console = new ConsoleCapture();
        var relayLogger = new RelayLogger("Relay");

        relayLogger.SwitchTo(new ConsoleLoggerCreationStrategy());
        relayLogger.Debug("debug {0}", 1);
        // Trace is not written through this strategy: only the Debug line is captured.
        relayLogger.Trace("skipped");

        Assert.EndsWith("|Debug|Relay|debug 1", console.Lines.Single());
    }

    [Fact]
    public void Test_tools_turn_dev_errors_and_failed_asserts_into_exceptions_and_time_the_measured_blocks()
    {
        using var console = new ConsoleCapture();
        var logger = new ConsoleLogger("Name");
        logger.DevError("logged only");
        // Called while test tools are off; the final count of two lines shows it writes nothing,
        // unlike the Measured.Invoke call below.
        TimeLog.Measure(() => { }, this, "untimed");
        TestTools.Initialize(true);
        try
        {
            // With test tools on, DevError throws instead of logging, for both logger kinds.
            Assert.Throws<TestToolsInternalException>(() => logger.DevError("thrown"));
            Assert.Throws<TestToolsInternalException>(() => new RelayLogger("Relay").DevError("thrown"));
            Assert.Throws<FailOnlyIfTestToolsEnabledException>(() => TestTools.Assert(false, "failed"));
            Measured.Invoke(() => { }, this, "timed");
        }
        finally
        {
            TestTools.Initialize(false);
        }

        Assert.EndsWith("|Error|Name|logged only", console.Lines[0]);
        Assert.Matches(@"\|Info\|TimeLog\|\[LoggingTests\] timed \d+ms$", console.Lines.Single(line => line.Contains("TimeLog")));
        Assert.Equal(2, console.Lines.Length);
    }

    [Fact]
    public void Stopwatch_measurements_log_start_and_finish_and_the_verbose_flag_is_shared()
    {
        using var console = new ConsoleCapture();
        var logger = new ConsoleLogger("Name");

        // Creating the measurement writes the "started" entry, and disposing it writes "finished
        // in" with the elapsed time.
        using (TestApp.Resolve<IStopwatchMeasurementsService>().Measure(logger, "load {0}", 7))
        {
        }
        // The flag set through the service is read back through the provider, so both share one
        // state; it is reset at the end for the other tests.
        TestApp.Resolve<IVerboseLoggingService>().IsFullLogEnabled = true;

        Assert.True(TestApp.Resolve<IVerboseLoggingProvider>().IsFullLogEnabled);
        Assert.EndsWith("|Info|Name|Action 'load 7' started", console.Lines[0]);
        Assert.Contains("|Info|Name|Action 'load 7' finished in ", console.Lines[1]);
        TestApp.Resolve<IVerboseLoggingService>().IsFullLogEnabled = false;
    }

    [Fact]
    public void Error_reporter_writes_through_its_logger()
    {
        using var console = new ConsoleCapture();
        var errorReporter = TestApp.Resolve<IErrorReporter>();

        errorReporter.Error("failed");
        errorReporter.Info(new InvalidOperationException("boom"), "while loading");

        Assert.Equal(new[] { "Error|ErrorReporter|failed", "Info|ErrorReporter|while loading", "Info|ErrorReporter|boom", "Info|ErrorReporter|" },
                     console.Lines.Select(line => line.Split("|DummyLogger|")[1]));
    }
}
