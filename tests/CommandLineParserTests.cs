/*
 * Checks how the console switches are read: a full run's switches, the default save name, help
 * winning over errors, and the error text naming the bad or missing switch.
 */
using System.IO;
using Xunit;

namespace PelroDor.Tests
{
    public class CommandLineParserTests
    {
        private static CommandLineParser Parse(params string[] args)
        {
            CommandLineParser parser = new CommandLineParser(args, 0);
            parser.ValidateCommandLine();
            return parser;
        }

        [Fact]
        public void SwitchesOfARun()
        {
            // Switches are accepted with a leading - or / and in any letter case.
            CommandLineParser parser = Parse("-time:5", "/OUT:p.xml", "/silent");
            Assert.Equal(CommandLineParser.CommandLineAction.CommandLineExecute, parser.GetCommandLineAction());
            Assert.Equal(5, parser.GetDurationtoRun());
            Assert.True(parser.IsSilent());
            // A relative /out path is resolved against the current folder.
            Assert.Equal(Path.GetFullPath("p.xml"), parser.GetSavePath());

            // Without /out, the save path ends in the default file name.
            Assert.EndsWith(Resource.IDS_FILENAME_DEFAULT, Parse("/time:5").GetSavePath());
        }

        [Fact]
        public void HelpWinsOverAnError()
        {
            Assert.Equal(CommandLineParser.CommandLineAction.CommandLineHelp, Parse("/bogus", "/?").GetCommandLineAction());
        }

        /// <summary>
        /// /silent alone lacks /time, so the error names the expected /time:&lt;seconds&gt; form; a
        /// zero or non-numeric time is named by its value.
        /// </summary>
        [Theory]
        [InlineData("/bogus", "/bogus")]
        [InlineData("/time:0", "0")]
        [InlineData("/time:x", "x")]
        [InlineData("/silent", "/time:<seconds>")]
        public void BadOrMissingSwitchIsAnError(string arg, string named)
        {
            CommandLineParser parser = Parse(arg);
            Assert.Equal(CommandLineParser.CommandLineAction.CommandLineError, parser.GetCommandLineAction());
            Assert.Contains(named, parser.GetErrorCode());
        }
    }
}
