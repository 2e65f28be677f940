/*
 * Starts the program either as a window or as a console converter, depending on the command line.
 * Settings are read first and the thread culture is set from them, so every localized text below
 * is in the chosen language. With no arguments the main window is shown modally. With arguments
 * the process joins the foreground cmd console or opens a new one, parses exactly four arguments
 * into a separate MainPageLogic, runs the import, prints the outcome and ends through ExitApp with
 * an exit code.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Globalization;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using RalvalixBT;

namespace BTXMLKonverter.WIN
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Shared logic for the window path; its settings also decide the language for both paths.
        /// </summary>
        static MainPageLogic mainPageLogic;

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern bool AllocConsole();
        /// Returns whether the console was attached
        [System.Runtime.InteropServices.DllImport("kernel32", SetLastError = true)]
        static extern bool AttachConsole(int dwProcessId);
        [System.Runtime.InteropServices.DllImport("kernel32", ExactSpelling = true, SetLastError = true)]
        static extern bool FreeConsole();
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);
        [System.Runtime.InteropServices.DllImport("User32.Dll", EntryPoint = "PostMessageA")]
        internal static extern bool PostMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

        /// <summary>
        /// True only when the console of a foreground cmd process was joined; ExitApp then posts
        /// Enter to that process's window.
        /// </summary>
        private bool attached = false;
        private Process process;
        /// <summary>
        /// Stays -1 when no branch sets it, such as a wrong argument count or a convert result the
        /// handler does not list.
        /// </summary>
        private int exitCode = -1;

        internal const int VK_RETURN = 0x0D;
        internal const int WM_KEYDOWN = 0x100;

        public App()
        {
            mainPageLogic = new MainPageLogic();
            // SettingsRead must come before SetLang, because Lang is taken from the settings just
            // read.
            mainPageLogic.SettingsRead();
            SetLang(mainPageLogic.Lang);
            mainPageLogic.DictKitolt();

            string[] args = Environment.GetCommandLineArgs();

            if (args.Length > 1)
            {
                var processId = 0;
                // Finds the process owning the foreground window, which is taken as the console
                // the program was started from.
                GetWindowThreadProcessId(GetForegroundWindow(), out processId);
                process = Process.GetProcessById(processId);

                // Any other foreground process gets a new console from AllocConsole instead, and
                // attached stays false.
                if (process.ProcessName == "cmd")
                {
                    AttachConsole(process.Id);
                    attached = true;
                }
                else
                    AllocConsole();

                // Expected order is source file, type switch, encoding switch, destination file,
                // for example "in.xml /C /ANSI out.txt".
                if (args.Length == 5)
                {
                    // A separate instance for the console run; SettingsRead is not called on it
                    // here.
                    MainPageLogic mpl = new MainPageLogic();

                    mpl.ImportFile = args[1];
                    string tipus = args[2];
                    string kod = args[3];
                    mpl.ExportFile = args[4];

                    try
                    {
                        // A bare file name without a directory equals its own GetFileName, so only
                        // then is it put under the current directory; "data\in.xml" stays
                        // relative.
                        if (mpl.ImportFile.Equals(Path.GetFileName(mpl.ImportFile)))
                            mpl.ImportFile = Path.Combine(Environment.CurrentDirectory, mpl.ImportFile);

                        // Only the second character counts and the first is not checked: "/c" and
                        // "-C" both give CIB, and anything not two characters long is an error.
                        if (tipus.Length == 2)
                            switch (tipus[1])
                            {
                                case 'C':
                                case 'c':
                                    mpl.SelectedTipus = Tipus.CIB;
                                    break;
                                case 'M':
                                case 'm':
                                    mpl.SelectedTipus = Tipus.MT100;
                                    break;
                                case 'I':
                                case 'i':
                                    mpl.SelectedTipus = Tipus.IEB;
                                    break;
                                case 'A':
                                case 'a':
                                    mpl.SelectedTipus = Tipus.Automata;
                                    break;
                                default:
                                    throw new CommandLineCheckException(AppResources.LocalizationResources.C_TipusHiba);
                            }
                        else
                            throw new CommandLineCheckException(AppResources.LocalizationResources.C_TipusHiba);

                        // Everything after the first character is compared without case: "/ANSI"
                        // picks code page 1250 and "-852" picks code page 852.
                        if (kod.Length >= 2)
                            switch (kod.Substring(1).ToLower())
                            {
                                case "ansi": mpl.Encoding = Ralvalix.CodePageNames[1250]; break;
                                case "852": mpl.Encoding = Ralvalix.CodePageNames[852]; break;
                                default:
                                    throw new CommandLineCheckException(AppResources.LocalizationResources.C_KodolasHiba);
                            }
                        else
                            throw new CommandLineCheckException(AppResources.LocalizationResources.C_KodolasHiba);

                        if (mpl.ExportFile.Equals(Path.GetFileName(mpl.ExportFile)))
                            mpl.ExportFile = Path.Combine(Environment.CurrentDirectory, mpl.ExportFile);

                        // Subscribed before FileImport is called, so the result is handled; each
                        // listed result prints its message and maps to exit codes 0 to 4, then
                        // ExitApp ends the process.
                        mpl.FileImportFinishedEvent += (sender, ce) =>
                        {
                            switch (ce.Value)
                            {
                                case ConvertResult.Success:
                                    Console.WriteLine(AppResources.LocalizationResources.C_SikeresKonvertalas);
                                    exitCode = 0;
                                    break;

                                case ConvertResult.SourceFileCannotBeOpenedError:
                                    Console.WriteLine(AppResources.LocalizationResources.C_ForrasNemOlvashato);
                                    exitCode = 1;
                                    break;

                                case ConvertResult.DestinationFileCannotBeOpenedError:
                                    Console.WriteLine(AppResources.LocalizationResources.C_CelNemIrhato);
                                    exitCode = 2;
                                    break;

                                case ConvertResult.SourceFileError:
                                    Console.WriteLine(AppResources.LocalizationResources.C_ForrasFajlHiba);
                                    exitCode = 3;
                                    break;

                                case ConvertResult.SourceFileCannotBeDeletedError:
                                    Console.WriteLine(AppResources.LocalizationResources.C_ForrasNemTorolheto);
                                    exitCode = 4;
                                    break;
                            }

                            ExitApp();
                        };

                        mpl.FileImport();
                    }
                    catch (CommandLineCheckException ce)
                    {
                        // Exit code 5 marks a bad argument, and the message is followed by the
                        // usage text.
                        exitCode = 5;
                        Console.WriteLine(AppResources.LocalizationResources.C_Hiba + ":");
                        Console.WriteLine(ce.Message);
                        ShowInfo();
                        ExitApp();
                    }
                }
                else
                {
                    ShowInfo();
                    ExitApp();
                }
            }
            else
            {
                // ShowDialog blocks inside the constructor until the main window is closed.
                MainPage mainPage = new MainPage(mainPageLogic);
                mainPage.ShowDialog();
            }
        }

        /// <summary>
        /// Releases the console, then sends an Enter key press, to the joined cmd window through
        /// PostMessage or to the foreground window through SendKeys, and ends the process with
        /// exitCode; nothing after Environment.Exit runs.
        /// </summary>
        private void ExitApp()
        {
            FreeConsole();

            if (attached)
                PostMessage(process.MainWindowHandle, WM_KEYDOWN, VK_RETURN, 0);
            else
                SendKeys.SendWait("{ENTER}");

            Environment.Exit(exitCode);
        }

        private void ShowInfo()
        {
            Console.WriteLine();
            Console.WriteLine(AppResources.LocalizationResources.C_ParancssorHasznalat1);
            Console.WriteLine(AppResources.LocalizationResources.C_ParancssorHasznalat2);
        }

        public static string GetLang()
        {
            return Thread.CurrentThread.CurrentCulture.Name;
        }

        /// <summary>
        /// Sets both the culture and the UI culture of the current thread, which pick number
        /// formats and resource strings, then makes that culture the default Language of every
        /// FrameworkElement. OverrideMetadata throws when called twice for the same type, so this
        /// can run only once per process.
        /// </summary>
        public static void SetLang(string lang)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo(lang);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);

            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    System.Windows.Markup.XmlLanguage.GetLanguage(
                        CultureInfo.CurrentCulture.IetfLanguageTag)));
        }
    }
}
