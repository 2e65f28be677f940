/*
 * Lets the user pick a source folder, a file filter, a sort order, an input layout, a code page
 * and a language, lists the matching files, and converts the selected file into a same-named .xml
 * in the export folder. All state lives in the MainPageLogic passed in. Each handler copies its
 * control's value into it, refreshes the file list or the convert button, and calls SettingsWrite.
 * The constructor fills the controls while Init is still true, so the handlers this fires skip the
 * list refresh; it then clears Init and reads the folder once. FileImport's progress and finish
 * events reach the controls only through the Dispatcher.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RalvalixBT;
using BTXMLKonverter.WIN.AppResources;

namespace BTXMLKonverter.WIN
{
    /// <summary>
    /// Interaction logic for MainPage.xaml, the window face of MainPageLogic.
    /// </summary>
    public partial class MainPage : Window
    {
        /// <summary>
        /// Shared with the caller: the settings, the collection LV_Files shows, the Init flag, and
        /// the conversion's inputs and events.
        /// </summary>
        private MainPageLogic mainPageLogic;
        /// <summary>
        /// Language codes in the same order as the display names in CB_Nyelv, so a selected index
        /// maps straight to a code.
        /// </summary>
        private string[] langKodok;

        public MainPage(MainPageLogic mainPageLogic)
        {
            this.mainPageLogic = mainPageLogic;
            InitializeComponent();

            Title = LocalizationResources.W_Main;
            GB_Forras.Header = LocalizationResources.C_Forras;
            GB_Cel.Header = LocalizationResources.C_Cel;
            B_Forras.Content = LocalizationResources.C_Kivalaszt;
            B_Cel.Content = LocalizationResources.C_Kivalaszt;
            L_Filter.Content = LocalizationResources.C_Filter;
            L_Sorrendezes.Content = LocalizationResources.C_Sorrendezes;
            GVC_Nev.Header = LocalizationResources.C_Nev;
            GVC_Datum.Header = LocalizationResources.C_Datum;
            L_Tipus.Content = LocalizationResources.W_Tipus;
            L_Kodolas.Content = LocalizationResources.W_Kodolas;
            L_Nyelv.Content = LocalizationResources.C_Nyelv;
            B_Konvertalas.Content = LocalizationResources.C_Konvertalas;
            B_Nevjegy.Content = LocalizationResources.C_Nevjegy;

            // The controls start from the values SettingsRead left. Their handlers copy them back
            // unchanged, and nothing is written while Init is true.
            LV_Files.ItemsSource = mainPageLogic.ImportFileCollection;
            TB_Forras.Text = mainPageLogic.SourceFolder;
            TB_Filter.Text = mainPageLogic.FileFilter;
            TB_Cel.Text = mainPageLogic.ExportFolder;
            // CB_Sort shows dictSort's display texts, and the selection is found by a reverse
            // lookup of AktSort. First throws if AktSort is none of dictSort's values.
            CB_Sort.ItemsSource = mainPageLogic.dictSort.Keys;
            CB_Sort.SelectedItem = mainPageLogic.dictSort.First(d => d.Value == mainPageLogic.AktSort).Key;
            CHB_Novekvo.IsChecked = mainPageLogic.AktSortNovekvo;
            CB_Tipus.ItemsSource = mainPageLogic.dictTipus.Keys;
            // The same reverse lookup for the layout: SelectedTipus must be one of dictTipus's
            // values.
            CB_Tipus.SelectedItem = mainPageLogic.dictTipus.First(d => d.Value == mainPageLogic.SelectedTipus).Key;
            CB_Kodolas.ItemsSource = new[] { LocalizationResources.C_ANSI, LocalizationResources.C_852 };
            // Index 0 stands for code page 1250 and index 1 for 852, the same mapping
            // CB_Kodolas_SelectionChanged uses. Any Encoding other than the 852 name shows as
            // index 0.
            CB_Kodolas.SelectedIndex = mainPageLogic.Encoding == Ralvalix.CodePageNames[852] ? 1 : 0;
            langKodok = LocalizationResources.LangKod.Split(';');
            CB_Nyelv.ItemsSource = LocalizationResources.Langs.Split(';');
            // Lang is matched against the codes without regard to case. A Lang that is not among
            // them gives -1, which leaves no language selected.
            CB_Nyelv.SelectedIndex = Array.FindIndex(langKodok, k => k.Equals(mainPageLogic.Lang, StringComparison.OrdinalIgnoreCase));

            mainPageLogic.ExportProgressChangedEvent += MainPageLogic_ExportProgressChanged;
            mainPageLogic.FileImportFinishedEvent += MainPageLogic_FileImportFinished;

            // Cleared only after every control is set, so the FileListRefresh below is the first
            // to read the folder. Called before this line, it would return at once.
            mainPageLogic.Init = false;
            FileListRefresh();
        }

        /// <summary>
        /// Lists the files of the source folder that match the filter, sorted by the FileInfo
        /// property that AktSort names. An unreadable folder or a bad filter leaves it empty. While
        /// the controls take their start values it waits, so the folder is read once at start.
        /// </summary>
        private void FileListRefresh()
        {
            // Setting TB_Forras, TB_Filter, CB_Sort and CHB_Novekvo in the constructor fires their
            // handlers. Without this check, each of those handlers would read the folder again.
            if (mainPageLogic.Init)
                return;

            // Cleared first, so a missing folder leaves an empty list rather than the files of the
            // previous folder.
            mainPageLogic.ImportFileCollection.Clear();

            try
            {
                if (Directory.Exists(mainPageLogic.SourceFolder))
                {
                    // The property is looked up by name, so AktSort must name a property of
                    // RalvalixBT.FileInfo, such as Name or Time. For any other name sortProperty
                    // is null, the sort throws when the loop enumerates, and the catch empties the
                    // list.
                    var sortProperty = typeof(RalvalixBT.FileInfo).GetProperty(mainPageLogic.AktSort);
                    // GetFiles applies FileFilter as a wildcard pattern such as *.txt. The Select
                    // is lazy, so GetFileInfo runs for each file only when the loop below
                    // enumerates.
                    var files = Directory.GetFiles(mainPageLogic.SourceFolder, mainPageLogic.FileFilter).Select(Ralvalix.GetFileInfo);

                    // The keys are boxed and compared by the default comparer: Name as a string,
                    // Time as a DateTime. With Time and AktSortNovekvo false, the newest file
                    // comes first.
                    files = mainPageLogic.AktSortNovekvo ? files.OrderBy(f => sortProperty.GetValue(f)) : files.OrderByDescending(f => sortProperty.GetValue(f));

                    // The query runs here, inside the try, so an exception from GetFileInfo or the
                    // sort lands in the catch.
                    foreach (var file in files)
                        mainPageLogic.ImportFileCollection.Add(file);
                }
            }
            catch (Exception)
            {
                // The loop may have added some files before failing, so the list is emptied again.
                mainPageLogic.ImportFileCollection.Clear();
            }

            // Clearing the collection drops the selection, so the button state is recomputed after
            // every reload.
            ConvertEnabledRefresh();
        }

        private void ConvertEnabledRefresh()
        {
            // Both a selected file and a non-blank export folder are needed. Whether the folder
            // exists is not checked here.
            mainPageLogic.ConvertEnabled = LV_Files.SelectedItem != null && !string.IsNullOrWhiteSpace(mainPageLogic.ExportFolder);
            B_Konvertalas.IsEnabled = mainPageLogic.ConvertEnabled;
        }

        private static string FolderChoose(string folder)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog() { SelectedPath = folder })
            {
                // Cancel returns the folder passed in, so the text box keeps its value.
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : folder;
            }
        }

        private void B_Forras_Click(object sender, RoutedEventArgs e)
        {
            // Setting Text raises TB_Forras_TextChanged, which stores the folder, reloads the list
            // and saves the settings.
            TB_Forras.Text = FolderChoose(TB_Forras.Text);
        }

        private void B_Cel_Click(object sender, RoutedEventArgs e)
        {
            TB_Cel.Text = FolderChoose(TB_Cel.Text);
        }

        private void TB_Forras_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Stored before FileListRefresh, because the refresh reads SourceFolder, not the text
            // box.
            mainPageLogic.SourceFolder = TB_Forras.Text;
            FileListRefresh();
            mainPageLogic.SettingsWrite();
        }

        private void TB_Filter_TextChanged(object sender, TextChangedEventArgs e)
        {
            mainPageLogic.FileFilter = TB_Filter.Text;
            FileListRefresh();
            mainPageLogic.SettingsWrite();
        }

        private void TB_Cel_TextChanged(object sender, TextChangedEventArgs e)
        {
            mainPageLogic.ExportFolder = TB_Cel.Text;
            ConvertEnabledRefresh();
            mainPageLogic.SettingsWrite();
        }

        private void CB_Sort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // dictSort maps the shown text to the FileInfo property name that FileListRefresh
            // sorts by.
            mainPageLogic.AktSort = mainPageLogic.dictSort[(string)CB_Sort.SelectedItem];
            FileListRefresh();
            mainPageLogic.SettingsWrite();
        }

        private void CHB_Novekvo_Changed(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and only true counts as ascending.
            mainPageLogic.AktSortNovekvo = CHB_Novekvo.IsChecked == true;
            FileListRefresh();
            mainPageLogic.SettingsWrite();
        }

        private void CB_Tipus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mainPageLogic.SelectedTipus = mainPageLogic.dictTipus[(string)CB_Tipus.SelectedItem];
            mainPageLogic.SettingsWrite();
        }

        private void CB_Kodolas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 1 gives CodePageNames[852], "ibm852"; index 0 gives CodePageNames[1250],
            // "windows-1250".
            mainPageLogic.Encoding = Ralvalix.CodePageNames[CB_Kodolas.SelectedIndex == 1 ? 852 : 1250];
            mainPageLogic.SettingsWrite();
        }

        /// <summary>
        /// App.SetLang may run once per process, so the new language applies at the next start.
        /// </summary>
        private void CB_Nyelv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mainPageLogic.Lang = langKodok[CB_Nyelv.SelectedIndex];

            // The notice appears only when SettingsWrite returns true.
            if (mainPageLogic.SettingsWrite())
                MessageBox.Show(this, LocalizationResources.C_Nyelvvaltas, Title);
        }

        private void LV_Files_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ConvertEnabledRefresh();
        }

        private void B_Konvertalas_Click(object sender, RoutedEventArgs e)
        {
            // Not null, because the button is enabled only while a file is selected.
            var file = (RalvalixBT.FileInfo)LV_Files.SelectedItem;
            // Only the extension changes: in.txt in the source folder becomes in.xml in the export
            // folder.
            var exportFile = Path.Combine(mainPageLogic.ExportFolder, Path.ChangeExtension(file.Name, ".xml"));

            // The prompt appears only when the target file exists. Any answer but Yes cancels
            // without starting the conversion.
            if (File.Exists(exportFile) && MessageBox.Show(this, LocalizationResources.C_Feluliras, LocalizationResources.C_Figyelmeztetes, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                return;

            mainPageLogic.ImportFile = file.FullName;
            mainPageLogic.ExportFile = exportFile;
            // Disabled for the run. The finish handler's FileListRefresh reloads the list and
            // drops the selection, so the button stays off until a file is chosen again.
            B_Konvertalas.IsEnabled = false;
            mainPageLogic.FileImport();
        }

        /// <summary>
        /// Raised on the worker task, so the bar is set through the Dispatcher.
        /// </summary>
        private void MainPageLogic_ExportProgressChanged(object sender, EventArgs<int> e)
        {
            Dispatcher.BeginInvoke(new Action(() => PB_Konvertalas.Value = e.Value));
        }

        /// <summary>
        /// Raised on the worker task. Shows the texts that the command line prints.
        /// </summary>
        private void MainPageLogic_FileImportFinished(object sender, EventArgs<ConvertResult> e)
        {
            // The message and the reload both touch controls and the bound collection, so they run
            // on the UI thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                string uzenet;

                switch (e.Value)
                {
                    case ConvertResult.Success: uzenet = LocalizationResources.C_SikeresKonvertalas; break;
                    case ConvertResult.SourceFileCannotBeOpenedError: uzenet = LocalizationResources.C_ForrasNemOlvashato; break;
                    case ConvertResult.DestinationFileCannotBeOpenedError: uzenet = LocalizationResources.C_CelNemIrhato; break;
                    case ConvertResult.SourceFileError: uzenet = LocalizationResources.C_ForrasFajlHiba; break;
                    // Covers SourceFileCannotBeDeletedError and any other value.
                    default: uzenet = LocalizationResources.C_ForrasNemTorolheto; break;
                }

                MessageBox.Show(this, uzenet, Title);
                // Reloads the source folder, so the list shows it as it stands after the
                // conversion.
                FileListRefresh();
            }));
        }

        private void B_Nevjegy_Click(object sender, RoutedEventArgs e)
        {
            new AboutPage() { Owner = this, Title = LocalizationResources.C_Nevjegy }.ShowDialog();
        }
    }
}
