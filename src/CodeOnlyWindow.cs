/*
 * Translates a source file written with Hebrew keywords into C# and compiles it into an
 * executable. Main reads the file named by the first argument. SplitHbs pads punctuation and
 * rewrites Hebrew operator words so that each symbol becomes its own whitespace-separated token,
 * and Main collects those tokens into the shared Tokens list. translateCodeToC then rebuilds the
 * static Code field from Tokens: known keywords become C# text, and every other token has its
 * letters mapped by hebToCsConvert. Main compiles Code with the CodeDom C# provider and prints
 * either the errors or a success line, so the steps must run in exactly this order.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Microsoft.CSharp;

namespace CSharp {
    class CodeOnlyWindow {
        private const char Mer = (char)34;
        /// <summary>
        /// Shared by every step and overwritten by each one: first the raw source, then the padded
        /// source, then the generated C# that Main compiles.
        /// </summary>
        static string Code = "";
        /// <summary>
        /// Filled once by Main from the padded source; translateCodeToC walks it by index.
        /// </summary>
        private static List<string> Tokens = new List<string>();
        [Obsolete]
        static void Main(string[] args) {
            Console.SetWindowSize(50, 20);
            // With the buffer the same size as the window there is no scroll-back, so only the
            // last 20 lines of output stay visible.
            Console.SetBufferSize(50, 20);
            // Without an argument Code stays empty, and the translation yields only the preamble
            // and the closing brace. That has no Main method, so building an executable reports an
            // error.
            if (args.Length > 0) {
                Code = File.ReadAllText(args[0]);
                Console.WriteLine(args[0]);
            }
            Code = SplitHbs(Code);
            // Any run of non-whitespace is one token, so "כתוב(ש)" padded to "כתוב ( ש ) " gives
            // the tokens "כתוב", "(", "ש" and ")". Text inside quotes is split and translated like
            // any other text.
            Regex reg = new Regex("\\S+");
            foreach (Match m in reg.Matches(Code)) {
                Tokens.Add(m.Value);
            }
            translateCodeToC();
            ICodeCompiler compiler = new CSharpCodeProvider().CreateCompiler();
            CompilerParameters cp = new CompilerParameters {
                GenerateExecutable = true
                ,
                TreatWarningsAsErrors = false
            };
            // These assemblies match the using directives that translateCodeToC writes at the top
            // of the generated code.
            cp.ReferencedAssemblies.Add("System.dll");
            cp.ReferencedAssemblies.Add("System.Drawing.dll");
            cp.ReferencedAssemblies.Add("System.Threading.dll");
            cp.ReferencedAssemblies.Add("System.Runtime.InteropServices.dll");
            // A relative name, so the executable is written to the current working directory.
            cp.OutputAssembly = "Output.exe";

            CompilerResults results = compiler.CompileAssemblyFromSource(cp, Code);
            Console.ForegroundColor = ConsoleColor.Green;
            // HasErrors is true only for real errors. The loop below prints every entry in Errors,
            // warnings included, each with the same label, and Count counts them all.
            if (results.Errors.HasErrors) {

                foreach (CompilerError CompErr in results.Errors) {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.Write("**ERROR!!** ");
                    Console.ForegroundColor = ConsoleColor.White;
                    Console.WriteLine(CompErr.ErrorText);
                }
                Console.WriteLine();
                Console.ForegroundColor = ConsoleColor.Red;
                Console.Write("Compile Failed. ");
                Console.ForegroundColor = ConsoleColor.White;

                Console.WriteLine("Errors Amount = " + results.Errors.Count);
                // Prints the whole generated C# so the compiler messages can be matched against
                // it.
                Console.WriteLine("Code in c = " + Code);
            }
            else {
                Console.WriteLine("Compile Success with 0 errors");
            }
            // Waits for a key so the window stays open after the result is shown.
            Console.ReadKey();
        }

        /// <summary>
        /// Builds C# text token by token. lastToken holds the C# text that the last type keyword or
        /// plain identifier appended, so a later modifier or thread keyword can cut that text off
        /// the end of Code and rewrite around it. threadCount numbers the thread variables.
        /// </summary>
        private static void translateCodeToC() {
            int threadCount = 0;
            // The preamble opens namespace HBS and leaves it open; it is closed after the loop.
            // The Windows class here supplies GetConsoleWindow for the מחלון keyword.
            Code = "using System; using System.Threading; using System.Drawing; using System.Runtime.InteropServices; namespace HBS {" +
                "public static class Windows{" +
                "[DllImport(\"kernel32.dll\")]" +
                "public static extern IntPtr GetConsoleWindow(); }";
            string lastToken = "";
            for (int index = 0; index < Tokens.Count; index++) {
                string token = Tokens[index];
                switch (token) {
                    // "." ends a statement. SplitHbs also turns ":" into " . ", so it ends
                    // statements too; "->" becomes a C# colon.
                    case ".":
                        Code += ";";
                        break;
                    case "<":
                        Code += "/*";
                        break;
                    case ">":
                        Code += "*/";
                        break;
                    //משתנים 
                    case "בוליאן":
                        Code += "bool ";
                        lastToken = "bool ";
                        break;
                    case "מספר":
                        Code += "float ";
                        lastToken = "float ";
                        break;
                    case "שלם":
                        Code += "int ";
                        lastToken = "int ";
                        break;
                    case "טקסט":
                        Code += "string ";
                        lastToken = "string ";
                        break;
                    case "אות":
                        Code += "char ";
                        lastToken = "char ";
                        break;
                    case "משתנה":
                        Code += "var ";
                        break;
                    case "אוביקט":
                        Code += "object ";
                        lastToken = "object ";
                        break;
                    case "גרפיקה":
                        Code += "Graphics ";
                        lastToken = "Graphics ";
                        break;
                    //מילות מפתח
                    case "צבע":
                        Code += "ConsoleColor ";
                        break;
                    //אובייקטים
                    case "אקראי":
                        Code += "Random ";
                        lastToken = "Random ";
                        break;
                    //הגדרות
                    case "מחלקה":
                        Code += "class ";
                        lastToken = "class ";
                        break;
                    case "פעולה":
                        Code += "void ";
                        lastToken = "void ";
                        break;
                    case "מבנה":
                        Code += "struct ";
                        lastToken = "struct ";
                        break;
                    case "רשימה":
                        Code += "System.Collections.Generic.List ";
                        lastToken = "System.Collections.Generic.List ";
                        break;
                    case "ממשק":
                        Code += "interface ";
                        lastToken = "interface ";
                        break;
                    case "רשומה":
                        Code += "enum ";
                        lastToken = "enum ";
                        break;
                    //פעולות
                    case "ראשית":
                        Code += "static void Main(string[] eucQ_pqj)";
                        break;
                    // Call names are written without parentheses; the source supplies the argument
                    // list as separate "(" and ")" tokens.
                    case "למספר":
                        Code += "float.Parse";
                        break;
                    //חלונות	
                    case "כתוב":
                        Code += "Console.WriteLine";
                        break;
                    case "קרא":
                        Code += "Console.ReadLine";
                        break;
                    case "גודל_חלון":
                        Code += "Console.SetWindowSize";
                        break;
                    case "גודל_חוצץ":
                        Code += "Console.SetBufferSize";
                        break;
                    case "צבע_טקסט":
                        Code += "Console.ForegroundColor";
                        break;
                    case "צבע_אחורי":
                        Code += "Console.BackgroundColor";
                        break;
                    case "נקה":
                        Code += "Console.Clear";
                        break;
                    case "אפס_צבעים":
                        Code += "Console.ResetColor";
                        break;
                    case "מיקום_סמן":
                        Code += "Console.SetCursorPosition";
                        break;
                    case "סמן_גלוי":
                        Code += "Console.CursorVisible";
                        break;
                    case "סמן_גודל":
                        Code += "Console.CursorSize";
                        break;
                    // תהליכוניות	
                    case "המשך":
                        Code = Code.Remove(Code.Length - lastToken.Length, lastToken.Length);
                        // Turns the preceding identifier into a named thread. For "foo המשך" Code
                        // ends with "foo ", which becomes "Thread t0 = new Thread(new
                        // ThreadStart(foo ));t0.Start()", which also starts it. threadCount makes
                        // the next one t1, and so on, so names never repeat within one source.
                        Code = Code + "Thread t" + threadCount + " = new Thread(new ThreadStart(" + lastToken + "));t" + threadCount + ".Start()";
                        // Cleared so that a following modifier or המשך removes nothing from the
                        // statement just written.
                        lastToken = "";
                        threadCount++;
                        break;
                    case "השעה_במילי":
                        Code += "DateTime.Now.Millisecond";
                        break;
                    case "השעה_בשניות":
                        Code += "DateTime.Now.Second";
                        break;
                    case "השעה_בדקות":
                        Code += "DateTime.Now.Minute";
                        break;
                    case "השעה_בשעות":
                        Code += "DateTime.Now.Hour";
                        break;
                    // Wraps the console window handle from the preamble's Windows class, giving a
                    // Graphics object that draws on the console.
                    case "מחלון":
                        Code += "Graphics.FromHwnd(Windows.GetConsoleWindow())";
                        break;
                    //תנאים ולולאות
                    case "כאשר":
                        // Words that are normally followed by "(" get no trailing space; else,
                        // case and the other words that are followed by a name or value get one.
                        Code += "while";
                        break;
                    case "בשביל":
                        Code += "for";
                        break;
                    case "לכל":
                        Code += "foreach";
                        break;
                    case "מתג":
                        Code += "switch";
                        break;
                    case "מצב":
                        Code += "case ";
                        break;
                    case "תעצור":
                        Code += "break";
                        break;
                    case "תחזור":
                        Code += "continue";
                        break;
                    case "אם":
                        Code += "if";
                        break;
                    case "אחרת":
                        Code += "else ";
                        break;
                    //תווית
                    case "סטטי":
                    case "סטטית":
                        Code = Code.Remove(Code.Length - lastToken.Length, lastToken.Length);
                        Code += "static ";
                        Code += lastToken;
                        // Cleared, so only the first modifier after a type moves it; any later
                        // modifier just appends its keyword.
                        lastToken = "";
                        break;
                    case "ציבורי":
                    case "ציבורית":
                        Code = Code.Remove(Code.Length - lastToken.Length, lastToken.Length);
                        // Written with a leading space so it stays apart from the text that came
                        // before the removed type.
                        Code += " public ";
                        Code += lastToken;
                        lastToken = "";
                        break;
                    case "שמור":
                        Code += "protected ";
                        break;
                    case "פרטי":
                        Code += "private ";
                        break;
                    case "השתמש":
                        Code += "using ";
                        break;
                    case "צור":
                        Code += "new ";
                        break;
                    case "קבל":
                        Code += "get";
                        break;
                    case "אחסן":
                        Code += "set";
                        break;
                    case "בצע":
                        Code += "do ";
                        break;
                    case "החזר":
                        Code += "return ";
                        break;
                    case "כן":
                        Code += "true ";
                        break;
                    case "לא":
                        Code += "false ";
                        break;
                    //BooleanOp
                    case "שווה":
                        Code += "=";
                        break;
                    case "שווה_ל":
                    case "שווה_מ":
                    case "שווה_שווה":
                        Code += "==";
                        break;
                    case "שונה":
                    case "שונה_מ":
                    case "שונה_ל":
                        Code += "!=";
                        break;
                    case "גדול":
                    case "גדול_מ":
                        Code += ">";
                        break;
                    case "גדול_שווה":
                        Code += ">=";
                        break;
                    case "קטן":
                    case "קטן_מ":
                        Code += "<";
                        break;
                    case "קטן_שווה":
                        Code += "<=";
                        break;
                    case "וגם":
                        Code += "&&";
                        break;
                    case "או":
                        Code += "||";
                        break;
                    // Drops the space that the default branch put after the preceding name and
                    // attaches the member to it: "ש אורך" becomes "a.Length".
                    case "אורך":
                        Code = Code.Remove(Code.Length - 1, 1);
                        Code += ".Length";
                        break;
                    case "הוסף":
                        Code = Code.Remove(Code.Length - 1, 1);
                        Code += ".Add";
                        break;
                    case "בתחום":
                        // With one argument, Remove cuts everything from the last character on,
                        // which here is the same single trailing space as above.
                        Code = Code.Remove(Code.Length - 1);
                        Code += ".Next";
                        break;
                    //ציור
                    case "צייר_מלבן":
                        // Drops the last character of Code, normally the space after the graphics
                        // variable's name, and writes the call on it: "ג צייר_מלבן" gives
                        // "d.FillRectangle".
                        Code = Code.Remove(Code.Length - 1);
                        Code += ".FillRectangle";
                        break;
                    case "צייר_אליפסה":
                        Code = Code.Remove(Code.Length - 1);
                        Code += ".FillEllipse";
                        break;
                    //פלטת צבעים
                    case "לבן":
                        Code += "Brushes.White";
                        break;
                    case "שחור":
                        Code += "Brushes.Black";
                        break;
                    case "אדום":
                        Code += "Brushes.Red";
                        break;
                    case "כחול":
                        Code += "Brushes.Blue";
                        break;
                    case "ירוק":
                        Code += "Brushes.Green";
                        break;
                    // Any other token is a name, number or symbol. Each character goes through
                    // hebToCsConvert, so "ספר" becomes "xpr ". Characters outside the table, such
                    // as digits and operators, pass through unchanged. lastToken records the
                    // result so a following modifier, המשך or member keyword can act on it.
                    default:
                        lastToken = "";
                        for (int charIndex = 0; charIndex < token.Length; ++charIndex) {
                            Code += hebToCsConvert(token[charIndex]);
                            lastToken += hebToCsConvert(token[charIndex]);
                        }
                        Code += " ";
                        lastToken += " ";
                        break;
                }
            }
            // Closes namespace HBS from the preamble, so the program's own braces must balance for
            // the output to compile.
            Code += "}";
        }

        /// <summary>
        /// Maps each Hebrew letter to one Latin letter and returns every other character unchanged.
        /// All 27 letters, final forms included, get different Latin letters, so different Hebrew
        /// names stay different. For example, ץ gives 'Q' while ת gives 'q'.
        /// </summary>
        private static char hebToCsConvert(char hebIn) {
            switch (hebIn) {
                case 'ק':
                    return 'e';
                case 'ר':
                    return 'r';
                case 'א':
                    return 't';
                case 'ט':
                    return 'y';
                case 'ו':
                    return 'u';
                case 'ן':
                    return 'i';
                case 'ם':
                    return 'o';
                case 'פ':
                    return 'p';
                case 'ש':
                    return 'a';
                case 'ד':
                    return 's';
                case 'ג':
                    return 'd';
                case 'כ':
                    return 'f';
                case 'ע':
                    return 'g';
                case 'י':
                    return 'h';
                case 'ח':
                    return 'j';
                case 'ל':
                    return 'k';
                case 'ך':
                    return 'l';
                case 'ף':
                    return 'w';
                case 'ז':
                    return 'z';
                case 'ס':
                    return 'x';
                case 'ב':
                    return 'c';
                case 'ה':
                    return 'v';
                case 'נ':
                    return 'b';
                case 'מ':
                    return 'n';
                case 'צ':
                    return 'm';
                case 'ת':
                    return 'q';
                case 'ץ':
                    return 'Q';
                default:
                    return hebIn;
            }
        }

        /// <summary>
        /// Each pass splits on a symbol or word and appends the replacement to every piece but the
        /// last, then rejoins the pieces. That replaces every occurrence, so "כתוב(ש)." becomes
        /// "כתוב ( ש )  . ". Word operators become bare symbols, and most of them are padded by a
        /// later pass. Word matches are plain substring matches, so a word is replaced even inside
        /// a longer token.
        /// </summary>
        public static string SplitHbs(string text) {
            string[] arr = text.Split('(');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " ( ";
            }
            text = Join(arr);
            arr = text.Split(')');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " ) ";
            }
            text = Join(arr);
            arr = text.Split(',');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " , ";
            }
            text = Join(arr);
            arr = text.Split(']');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " ] ";
            }
            text = Join(arr);
            arr = text.Split('[');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " [ ";
            }
            text = Join(arr);
            arr = text.Split('}');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " } ";
            }
            text = Join(arr);
            arr = text.Split('{');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " { ";
            }
            text = Join(arr);
            arr = text.Split('.');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " . ";
            }
            text = Join(arr);
            arr = text.Split('+');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " + ";
            }
            text = Join(arr);
            // This runs after the '+' padding pass, so the "+" written here is not padded and is
            // split off only if the source has whitespace around the word.
            string[] split = { "ועוד" };
            arr = text.Split(split, StringSplitOptions.None);
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += "+";
            }
            text = Join(arr);
            // The "-", "*" and "/" written by these word passes are padded later by the
            // single-character passes.
            split[0] = "פחות";
            arr = text.Split(split, StringSplitOptions.None);
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += "-";
            }
            text = Join(arr);
            split[0] = "כפול";
            arr = text.Split(split, StringSplitOptions.None);
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += "*";
            }
            text = Join(arr);
            split[0] = "חלקי";
            arr = text.Split(split, StringSplitOptions.None);
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += "/";
            }
            text = Join(arr);
            // ':' becomes a padded ".", which translateCodeToC turns into ";", so a colon ends a
            // statement just as '.' does.
            arr = text.Split(':');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " . ";
            }
            text = Join(arr);
            // "->" must be rewritten before "-" and ">" are padded below; otherwise the arrow is
            // split apart. It runs after the ":" step, so the ":" it writes stays a C# colon.
            split[0] = "->";
            arr = text.Split(split, StringSplitOptions.None);
            for (int i = 0; i < arr.Length - 1; ++i) {
                // This ':' is not padded, so it stays attached to its neighbour: "מצב 1->" gives
                // the tokens "מצב" and "1:", which translate to "case 1: ".
                arr[i] += ":";
            }
            text = Join(arr);
            arr = text.Split('-');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " - ";
            }
            text = Join(arr);
            arr = text.Split('*');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " * ";
            }
            text = Join(arr);
            arr = text.Split('/');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " / ";
            }
            text = Join(arr);
            arr = text.Split('%');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " % ";
            }
            text = Join(arr);
            arr = text.Split('^');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " ^ ";
            }
            text = Join(arr);
            arr = text.Split('&');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " & ";
            }
            text = Join(arr);
            arr = text.Split('<');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " < ";
            }
            text = Join(arr);
            arr = text.Split('>');
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " > ";
            }
            text = Join(arr);
            // Gives the foreach form, as in "לכל(משתנה א בתוך ב)", which becomes "foreach ( var t
            // in c ) ".
            split[0] = "בתוך";
            arr = text.Split(split, StringSplitOptions.None);
            for (int i = 0; i < arr.Length - 1; ++i) {
                arr[i] += " in ";
            }
            text = Join(arr);
            return text;
        }

        /// <summary>
        /// Concatenates the pieces with no separator, so splitting and joining alone never adds or
        /// loses characters.
        /// </summary>
        private static string Join(string[] arr) {
            string res = "";
            foreach (string c in arr) {
                res += c;
            }
            return res;
        }
    }
}
