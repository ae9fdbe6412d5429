/*
 * Each test writes source text to prog.hbs in a new temporary folder, runs CodeOnlyWindow.exe
 * under mono there and checks the report it prints. Compile hands the folder back through an out
 * parameter, so CompileAndRun can then run the Output.exe left in that same folder with optional
 * standard input. Run requires exit code 0 from every process, including compiles that are
 * expected to fail. Output is compared with "\n" line endings on every platform.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CSharp.Tests {
    /// <summary>
    /// Runs the built compiler as a user does, "mono CodeOnlyWindow.exe file" in a fresh folder,
    /// then the Output.exe it writes there.
    /// </summary>
    public class CompilerTests {
        /// <summary>
        /// Both the compiler and hello.hbs are looked up beside the test assembly.
        /// </summary>
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        private static string Run(string dir, string exe, string args, string input = "") {
            // The exe path is quoted so a folder with spaces stays one argument; args are appended
            // as they are.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            // This is set on this start info only, so it reaches the child process and leaves the
            // test runner's own environment unchanged.
            info.EnvironmentVariables["TERM"] = "dumb";
            using (Process process = Process.Start(info)) {
                process.StandardInput.Write(input);
                // Closing standard input gives a reading program end of input instead of leaving
                // it waiting while the test blocks on its output.
                process.StandardInput.Close();
                // All output is read before WaitForExit, so a full output pipe cannot stall the
                // child.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Failed compiles must exit with 0 too, or UndefinedNameFailsTheCompile could not
                // read their report.
                Assert.Equal(0, process.ExitCode);
                return output.Replace("\r\n", "\n");
            }
        }

        /// <summary>Compiles the source in a new folder; returns that folder and what was printed.</summary>
        private static string Compile(string source, out string dir) {
            // A random folder per call keeps one test's Output.exe from being found by another
            // test.
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "prog.hbs"), source);
            return Run(dir, Path.Combine(Bin, "CodeOnlyWindow.exe"), "prog.hbs");
        }

        private static string CompileAndRun(string source, string input = "") {
            string dir;
            Assert.Contains("Compile Success with 0 errors", Compile(source, out dir));
            // The relative Output.exe path resolves against the working folder that Compile
            // returned.
            return Run(dir, "Output.exe", "", input);
        }

        [Fact]
        public void ExampleCompilesAndRuns() {
            Assert.Equal("5\nHello world\n", CompileAndRun(File.ReadAllText(Path.Combine(Bin, "hello.hbs"))));
        }

        [Fact]
        public void UndefinedNameFailsTheCompile() {
            string dir;
            string output = Compile("מחלקה תכנית { ראשית { כתוב ( לא_קיים ) . } }", out dir);
            Assert.Contains("**ERROR!!** The name `kt_ehho' does not exist in the current context", output);
            Assert.Contains("Compile Failed. Errors Amount = 1", output);
            Assert.Contains("Code in c = using System;", output);
            // A failed compile must leave no Output.exe behind.
            Assert.False(File.Exists(Path.Combine(dir, "Output.exe")));
        }

        [Fact]
        public void WarningsAloneLeaveTheCompileSuccessful() {
            // The program prints nothing, so an empty string is expected; the success text is
            // checked inside CompileAndRun.
            Assert.Equal("", CompileAndRun("מחלקה תכנית { ראשית { שלם א שווה 5 . } }"));
        }

        [Fact]
        public void ComparisonWordsChooseTheBranch() {
            // The first condition holds and prints "ge"; the second fails and takes the else
            // branch, printing "gt".
            Assert.Equal("ge\ngt\n", CompileAndRun(@"מחלקה תכנית { ראשית {
                שלם א שווה 5 .
                אם ( א גדול_שווה 5 וגם א שווה_שווה 5 ) { כתוב ( ""ge"" ) . } אחרת { כתוב ( ""lt"" ) . }
                אם ( א קטן_שווה 4 ) { כתוב ( ""le"" ) . } אחרת { כתוב ( ""gt"" ) . }
            } }"));
        }

        [Fact]
        public void SwitchRunsOnlyTheMatchingCase() {
            Assert.Equal("two\n", CompileAndRun(@"מחלקה תכנית { ראשית {
                שלם א שווה 2 .
                מתג ( א ) {
                    מצב 1 -> כתוב ( ""one"" ) . תעצור .
                    מצב 2 -> כתוב ( ""two"" ) . תעצור .
                }
            } }"));
        }

        [Fact]
        public void DrawingKeywordsCompile() {
            string dir;
            // Only the compile report is checked here, and Output.exe is not run.
            Assert.Contains("Compile Success with 0 errors", Compile(@"מחלקה תכנית { ראשית {
                גרפיקה ג שווה מחלון .
                ג צייר_מלבן ( אדום , 10 , 10 , 100 , 50 ) .
                ג צייר_אליפסה ( כחול , 10 , 10 , 100 , 50 ) .
            } }", out dir));
        }

        [Fact]
        public void ColourVariableHoldsAConsoleColor() {
            Assert.Equal("Red\n", CompileAndRun("מחלקה תכנית { ראשית { צבע ג שווה ( צבע ) 12 . כתוב ( ג ) . } }"));
        }

        [Fact]
        public void ReadNumberIsParsedToAFloat() {
            // "21" from standard input is parsed, doubled and printed as 42.
            Assert.Equal("42\n", CompileAndRun(@"מחלקה תכנית { ראשית {
                מספר מ שווה למספר ( קרא ( ) ) .
                כתוב ( מ כפול 2 ) .
            } }", "21\n"));
        }

        [Fact]
        public void MethodHandedToThreadRuns() {
            Assert.Equal("worker\n", CompileAndRun(@"מחלקה תכנית {
                פעולה סטטית עבודה ( ) { כתוב ( ""worker"" ) . }
                ראשית { עבודה המשך . }
            }"));
        }
    }
}
