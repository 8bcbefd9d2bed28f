/*
 * Shows which import variants have a section in the configuration file at
 * BrasaLor.Utility.ConfigFilePath, and rewrites that file when the user saves. FrmConfig_Load
 * checks a list item when ConfigManager<GeneralConfigElement>.ReadSection completes for the item's
 * section, and unchecks it when the read throws. btnSave_Click first writes the "File" section if
 * reading it throws. It then walks the items in index order, calling a writer for each checked
 * item and RemoveSection for each unchecked one. Each writer stores a fixed set of string values
 * in one section and swallows any exception, while the RemoveSection calls are not wrapped. Item
 * index, section string and writer are tied together separately in Load, in Save and inside each
 * writer.
 */
using System;
using System.Windows.Forms;
using MTAutoImportConfiguration;

namespace MTAutoImport
{
    public partial class FrmConfig : Form
    {
        /// <summary>
        /// Load and Save address lvVersion items by position, so the item order built in the
        /// designer is part of the contract. Index 0 is "Std" and index 21 is
        /// "ObroraMartPartialUpdate". Inserting or reordering an item shifts every index below.
        /// </summary>
        public FrmConfig()
        {
            // Builds both buttons and the checkable list with its 22 items, and hooks up the Load,
            // Save and Close handlers. Load fires only after this returns, which is why
            // FrmConfig_Load can index Items[0] to Items[21] without checking Count first.
            InitializeComponent();
        }

        /// <summary>
        /// Handles the form's Load event and sets all 22 check boxes from the configuration file:
        /// items 0 to 13 through one try/catch each, and items 14 to 21 through the loop at the
        /// end. The section that ReadSection returns is discarded; the only signal used is whether
        /// the call completes or throws. Nothing here writes to the file, so opening and then
        /// closing the form leaves it untouched.
        /// </summary>
        private void FrmConfig_Load(object sender, EventArgs e)
        {
            // Every block has the same shape: read, check on success, uncheck in the catch.
            // Because Checked is assigned on both paths, the outcome never depends on the item's
            // initial state, and running the handler again redoes all 22 items from scratch.
            try
            {
                // The catch takes any Exception. A failure of any cause inside ReadSection, not
                // only an absent "Std" section, therefore ends as an unchecked item, and nothing
                // is shown to the user. "Std" is the section that SaveGeneralSettings writes.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "Std");
                lvVersion.Items[0].Checked = true;
            }
            catch (Exception)
            {
                // The next Save removes any item left unchecked here. Whatever made ReadSection
                // throw therefore also decides what btnSave_Click deletes, unless the user ticks
                // the item again before saving.
                lvVersion.Items[0].Checked = false;
            }
            // Index 1 pairs with section "FennoVel". Both must keep following the designer's item
            // order.
            try
            {
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "FennoVel");
                // A check mark on item 1 means only that ReadSection did not throw for "FennoVel".
                // None of the keys inside the section are looked at.
                lvVersion.Items[1].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[1].Checked = false;
            }
            try
            {
                // Item 2, section "AutoDown", pairs with SaveAutoDownSettings. It is a different
                // string from "MTAutoDown" at item 11, and the two sections are read, written and
                // removed independently of each other.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "AutoDown");
                lvVersion.Items[2].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[2].Checked = false;
            }
            try
            {
                // Item 3 is ObroraMartAllUpdate. Its sibling ObroraMartPartialUpdate is the last
                // item, 21, and the loop at the end reads it instead of an unrolled block like
                // this one.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "ObroraMartAllUpdate");
                lvVersion.Items[3].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[3].Checked = false;
            }
            try
            {
                // Item 4, section "StdSMS", is written by SaveStdSMSSettings. Label and section
                // string match here, unlike items 5 and 8.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "StdSMS");
                lvVersion.Items[4].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[4].Checked = false;
            }
            try
            {
                // Item 5 is labelled "DRAVEZO", but its section is named "Singapore". The same
                // string is used by SaveSingaporeSettings and by the remove in Save, so all three
                // must change together.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "Singapore");
                lvVersion.Items[5].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[5].Checked = false;
            }
            try
            {
                // Item 6 uses "NJQuareRo" for both the label and the section, and
                // SaveNJQuareRoSettings writes that section.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "NJQuareRo");
                lvVersion.Items[6].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[6].Checked = false;
            }
            try
            {
                // Item 7, section "PelnoZo". Its writer is the one that stores an Excel parse
                // method, but Load tests only whether the section can be read, not which parser it
                // names.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "PelnoZo");
                lvVersion.Items[7].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[7].Checked = false;
            }
            try
            {
                // Item 8 is labelled "Russian" in the list, yet the section read here is "Ru".
                // Reading "Russian" instead would test a section that SaveRussianSettings never
                // writes, so the check mark would no longer follow the saved data.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "Ru");
                lvVersion.Items[8].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[8].Checked = false;
            }
            try
            {
                // Item 9, section "MTStar", is written by SaveMTStarSettings.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "MTStar");
                lvVersion.Items[9].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[9].Checked = false;
            }
            try
            {
                // Item 10, section "AlveDex", is written by SaveAlveDexSettings.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "AlveDex");
                lvVersion.Items[10].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[10].Checked = false;
            }
            try
            {
                // Item 11, section "MTAutoDown", is written by SaveMTAutoDownSettings. Its output
                // assembly is MTOutputAutoDown, not the MTAutoImportForAutoDown components that
                // item 2 uses.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "MTAutoDown");
                lvVersion.Items[11].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[11].Checked = false;
            }
            try
            {
                // Item 12, section "VALVAVIK". SaveVALVAVIKSettings keeps this string in one
                // SectionName variable and does not repeat it for each write.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "VALVAVIK");
                lvVersion.Items[12].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[12].Checked = false;
            }
            try
            {
                // Item 13, section "BrimeNex", is the last item handled by an unrolled block. From
                // item 14 on, section names come from the array below.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "BrimeNex");
                lvVersion.Items[13].Checked = true;
            }
            catch (Exception)
            {
                lvVersion.Items[13].Checked = false;
            }
            // Items 14 to 21, by the section names Save writes and removes.
            string[] sections = { "IXLATRO", "RaldaVan", "BeiJingZalraTec", "MelteRo", "ObsaFen", "PridaRix", "ShenZhenBridaRa", "ObroraMartPartialUpdate" };
            // i runs from 0 to 7, so 14 + i covers items 14 to 21, the last index the list has.
            // Suppose a name were added to the array without a matching list item. Items[22] would
            // then throw inside the try and again inside the catch, where nothing handles it, and
            // the exception would leave this Load handler.
            for (int i = 0; i < sections.Length; i++)
            {
                try
                {
                    // This is the same presence test as in the unrolled blocks: the returned
                    // section is ignored and only a thrown exception counts.
                    ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, sections[i]);
                    // Worked example: i = 0 reads "IXLATRO" for item 14, and i = 7 reads
                    // "ObroraMartPartialUpdate" for item 21. From item 14 onward, the array order
                    // must therefore match the list order exactly.
                    lvVersion.Items[14 + i].Checked = true;
                }
                catch (Exception)
                {
                    // Any exception unchecks the item, just as in the unrolled blocks above.
                    lvVersion.Items[14 + i].Checked = false;
                }
            }
        }

        /// <summary>
        /// Closes the form without writing anything. Check marks changed since Load are lost,
        /// because only btnSave_Click touches the file.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Close raises the form's closing events, but InitializeComponent wires no handler for
            // them, so nothing else runs on the way out.
            Close();
        }

        /// <summary>
        /// Handles the Save button and works through the items in index order, 0 to 21. Each step
        /// either calls that item's writer or removes its section, so the file ends with one
        /// section per checked item plus "File". Writers catch their own exceptions, but the
        /// RemoveSection calls here sit outside any try. If one of them throws, later items are
        /// neither written nor removed, and the confirmation box is skipped.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Reading "File" serves only as an existence test, and its result is discarded.
                ConfigManager<GeneralConfigElement>.ReadSection(BrasaLor.Utility.ConfigFilePath, "File");
            }
            catch (Exception)
            {
                // Runs only when reading "File" throws, so an existing File section is never
                // overwritten from here. There is no list item for "File", and nothing in this
                // form removes it.
                SaveFileSettings();
            }

            // SaveGeneralSettings runs here whatever item 0 says, so "Std" is written before the
            // test below. With item 0 checked, the section is then written a second time. With
            // item 0 unchecked, the RemoveSection in the else branch deletes what was just
            // written.
            SaveGeneralSettings();
            // From here on every item follows the same pattern: a checked item calls its writer,
            // and an unchecked one removes the section of the same name.
            if (lvVersion.Items[0].Checked)
            {
                SaveGeneralSettings();
            }
            else
            {
                // The remove is issued whether or not Load found the section, since no presence
                // check comes first.
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "Std");
            }
            if (lvVersion.Items[1].Checked)
            {
                // Item 1 uses SaveFennoVelSettings. The section it writes, "FennoVel", is the same
                // string the else branch removes.
                SaveFennoVelSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "FennoVel");
            }
            // As with Std, SaveAutoDownSettings runs here regardless of item 2. If the item is
            // checked, the same keys are written a second time. If it is unchecked, the section is
            // written and then removed by the else branch.
            SaveAutoDownSettings();
            if (lvVersion.Items[2].Checked)
            {
                SaveAutoDownSettings();
            }
            else
            {
                // This removal follows the write made just above it, so an unchecked item 2 ends
                // with no "AutoDown" section, provided RemoveSection returns normally.
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "AutoDown");
            }
            if (lvVersion.Items[3].Checked)
            {
                // Item 3 writes ObroraMartAllUpdate, which shares its output assembly and output
                // type with item 21 further down.
                SaveObroraMartAllUpdateSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "ObroraMartAllUpdate");
            }
            if (lvVersion.Items[4].Checked)
            {
                // Item 4 writes StdSMS, the Std layout with an SMS output pair.
                SaveStdSMSSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "StdSMS");
            }
            // Index 5 ("DRAVEZO" in the list) saves to and removes from section "Singapore".
            if (lvVersion.Items[5].Checked)
            {
                SaveSingaporeSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "Singapore");
            }
            if (lvVersion.Items[6].Checked)
            {
                // Item 6 writes NJQuareRo.
                SaveNJQuareRoSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "NJQuareRo");
            }
            if (lvVersion.Items[7].Checked)
            {
                // Item 7 writes PelnoZo, whose writer names MTParseFile.ParseExcelFile as its
                // parse method.
                SavePelnoZoSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "PelnoZo");
            }
            if (lvVersion.Items[8].Checked)
            {
                // Item 8 calls SaveRussianSettings, which writes the section named "Ru".
                SaveRussianSettings();
            }
            else
            {
                // The remove uses "Ru", the same string the writer uses. Removing "Russian" would
                // leave the written section in place after the item is unchecked.
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "Ru");
            }
            if (lvVersion.Items[9].Checked)
            {
                // Item 9 writes MTStar.
                SaveMTStarSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "MTStar");
            }
            if (lvVersion.Items[10].Checked)
            {
                // Item 10 writes AlveDex.
                SaveAlveDexSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "AlveDex");
            }
            if (lvVersion.Items[11].Checked)
            {
                // Item 11 writes MTAutoDown, which is separate from the "AutoDown" section handled
                // for item 2.
                SaveMTAutoDownSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "MTAutoDown");
            }
            if (lvVersion.Items[12].Checked)
            {
                // Item 12, VALVAVIK, and item 13 below, BrimeNex, write the same output assembly
                // and type. Unchecking one removes only its own section.
                SaveVALVAVIKSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "VALVAVIK");
            }
            if (lvVersion.Items[13].Checked)
            {
                // Item 13 writes BrimeNex.
                SaveBrimeNexSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "BrimeNex");
            }

            // From item 14 on, these checks follow the same order as the sections array in
            // FrmConfig_Load: IXLATRO, RaldaVan, BeiJingZalraTec, MelteRo, ObsaFen, PridaRix,
            // ShenZhenBridaRa and ObroraMartPartialUpdate.
            if (lvVersion.Items[14].Checked)
            {
                SaveIXLATROSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "IXLATRO");
            }

            // Item 15 writes RaldaVan.
            if (lvVersion.Items[15].Checked)
            {
                SaveRaldaVanSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "RaldaVan");
            }

            // Item 16 writes BeiJingZalraTec. The section string keeps this casing, while the
            // output type name stored by its writer uses different casing.
            if (lvVersion.Items[16].Checked)
            {
                SaveBeiJingZalraTecSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "BeiJingZalraTec");
            }

            // Item 17 writes MelteRo.
            if (lvVersion.Items[17].Checked)
            {
                SaveMelteRoSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "MelteRo");
            }
            
            // Item 18 writes ObsaFen.
            if (lvVersion.Items[18].Checked)
            {
                SaveObsaFenSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "ObsaFen");
            }

            // Item 19, PridaRix, and item 20 below share one output assembly and type, but each
            // still owns a separate section.
            if (lvVersion.Items[19].Checked)
            {
                SavePridaRixSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "PridaRix");
            }

            // Item 20 writes ShenZhenBridaRa.
            if (lvVersion.Items[20].Checked)
            {
                SaveShenZhenBridaRaSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "ShenZhenBridaRa");
            }

            // Item 21, the last list index, writes ObroraMartPartialUpdate.
            if (lvVersion.Items[21].Checked)
            {
                SaveObroraMartPartialUpdateSettings();
            }
            else
            {
                ConfigManager<GeneralConfigElement>.RemoveSection(BrasaLor.Utility.ConfigFilePath, "ObroraMartPartialUpdate");
            }
            // Shown only when every RemoveSection above returned normally. Writer failures do not
            // stop it, because each writer drops its own exceptions, so the prompt appearing does
            // not mean every key was stored. The text comes from BrasaLor.MulUtilty.GetPrompt with
            // the key "Str_ParmSave", and the caption is Application.ProductName.
            MessageBox.Show(BrasaLor.MulUtilty.GetPrompt("Str_ParmSave"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// MTAutoDown的设置
        /// </summary>
        private void SaveMTAutoDownSettings()
        {
            // Writes section "MTAutoDown" (item 11) with thirteen WriteConfig calls, one key each.
            // A single try spans all thirteen. If one call throws, the remaining keys are skipped,
            // the exception is dropped, and btnSave_Click moves on to the next item as if this one
            // had succeeded.
            try
            {
                // The config form, config class and import manager all come from
                // MTAutoImportManager, the same six values that most writers in this class use.
                // Only SaveAutoDownSettings names other assemblies for them.
                string ConfigFormAssembly = "MTAutoImportManager";
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";
                string ConfigAssembly = "MTAutoImportManager";
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";
                string ImportManagerAssembly = "MTAutoImportManager";
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";
                // The output pair is what sets this section apart: the assembly MTOutputAutoDown,
                // and a dotted name whose first segment repeats it.
                string OutputAssembly = "MTOutputAutoDown";
                string OutputMethod = "MTOutputAutoDown.OutputAutoDownDatabase";
                // IsDlgHide, IsStartDelay and DelayTime have the same values, false, false and 30,
                // in every variant writer in this class. Nothing on the form lets the user change
                // them.
                bool IsDlgHide = false;
                bool IsStartDelay = false;
                int DelayTime = 30;


                // Each key gets a fresh GeneralConfigElement built from a key string and a value
                // string, and the same variable is reassigned for the next key.
                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // BrasaLor.Utility.ConfigFilePath is read again for each call, and the section
                // literal "MTAutoDown" is repeated thirteen times. A rename must touch every call
                // and also the matching strings in Load and Save.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
                // ImportManagerClassName is a dotted name whose first segment,
                // MTAutoImportManager, repeats the assembly stored under ImportManagerAssembly.
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
                // OutputAssembly and OutputMethod are written as two separate keys. Nothing here
                // checks that the second names something in the first.
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
                // bool.ToString() gives "False" with a capital F, so the file stores "False", not
                // "false".
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
                // DelayTime is an int, so 30 is stored as the string "30".
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
                // The parse pair is declared and written after the three flags, so these are the
                // last two keys this method writes.
                string ParseAssembly = "MTAutoImportManager";
                string ParseMethod = "MTParseFile.ParseCSVFile";
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
                // ParseMethod is the dotted name MTParseFile.ParseCSVFile. Its first segment does
                // not repeat ParseAssembly, unlike the output pair above.
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTAutoDown", generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// MTStar的设置
        /// </summary>
        private void SaveMTStarSettings()
        {
            // Writes section "MTStar" (item 9). Only the section string and the output pair differ
            // from SaveMTAutoDownSettings, so the same thirteen keys come out in the same order.
            try
            {
                string ConfigFormAssembly = "MTAutoImportManager";
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";
                string ConfigAssembly = "MTAutoImportManager";
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";
                string ImportManagerAssembly = "MTAutoImportManager";
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";
                // The assembly is MTOutputMTStar, while the type name after it ends in
                // OutputFennoVelDatabase, the same ending the FennoVel writers use. Both strings
                // are stored exactly as they stand.
                string OutputAssembly = "MTOutputMTStar";
                string OutputMethod = "MTOutputMTStar.OutputFennoVelDatabase";
                bool IsDlgHide = false;
                bool IsStartDelay = false;
                int DelayTime = 30;


                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // The "MTStar" literal here and in the twelve calls after it must equal the string
                // that Load reads and Save removes.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
                // As in every writer here, the flag is stored through bool.ToString(), so the
                // value becomes "False".
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
                string ParseAssembly = "MTAutoImportManager";
                string ParseMethod = "MTParseFile.ParseCSVFile";
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "MTStar", generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Russian的设置
        /// </summary>
        private void SaveRussianSettings()
        {
            // This writes section "Ru", which Load and Save tie to list item 8, "Russian". The
            // output comes from MTOutputFennoVel_Ru, and the rest are the shared file-import
            // components.
            try
            {
                // The six component values match the other file-import writers, and only the
                // output pair below is specific to this section.
                string ConfigFormAssembly = "MTAutoImportManager";
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";
                string ConfigAssembly = "MTAutoImportManager";
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";
                string ImportManagerAssembly = "MTAutoImportManager";
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";
                // MTOutputFennoVel_Ru is one of several assemblies named with a MTOutputFennoVel_
                // prefix and their own suffix, all paired with the same OutputFennoVelDatabase
                // type-name ending.
                string OutputAssembly = "MTOutputFennoVel_Ru";
                string OutputMethod = "MTOutputFennoVel_Ru.OutputFennoVelDatabase";
                bool IsDlgHide = false;
                bool IsStartDelay = false;
                int DelayTime = 30;
                // All thirteen calls pass "Ru". A call passing "Russian" would write into a
                // section that Load never reads and Save never removes.
                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
                // The parse pair is written last, after DelayTime, as in the other writers that
                // declare it just before use.
                string ParseAssembly = "MTAutoImportManager";
                string ParseMethod = "MTParseFile.ParseCSVFile";
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Ru", generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 文件导入的设置
        /// </summary>
        private void SaveFileSettings()
        {
            // Writes the ten keys of section "File". btnSave_Click calls it only when reading
            // "File" throws, so these values act as first-time defaults. Once the section exists,
            // Save leaves it as it is.
            try
            {
                bool IsBackup = false;                                      //是否备份
                // BakFolder is a fixed absolute path, and it is written even though IsBackup is
                // false.
                string BakFolder = @"C:\Bak";                               //备份目录

                // ParamFile is stored exactly as the relative path .\ParseParam_.xml and is not
                // expanded.
                string ParamFile = @".\ParseParam_.xml";                    //配置文件
                // The three numbers are stored as the strings "2", "0" and "2", and nothing here
                // checks their range.
                int ExcelDataStart = 2;     //Excel DataStart开始行
                int SheetIndex = 0;         //Excel工作页
                int CSVDataStart = 2;       //CSV DataStart开始行

                // The key is spelled "Seperator", as is "UseSeperator" below, and these exact key
                // strings are what gets stored.
                string Seperator = ",";     //分隔符
                bool UseSeperator = true;   //是否使用分隔符

                string ImportAssembly = "MTAutoImportManager";
                // ImportMethod "Local" is the first key written, whereas the variant sections
                // start with ConfigFormAssembly.
                string ImportMethod = "Local";

                // This section holds none of the config-form, import-manager, output or parse keys
                // that the variant writers store, and none of the three flags either.
                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ImportMethod", ImportMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "File", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportAssembly", ImportAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "File", generalConfigElement);
                // IsBackup false is stored as "False", and UseSeperator true further down as
                // "True".
                generalConfigElement = new GeneralConfigElement("IsBackup", IsBackup.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "File", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("BakFolder", BakFolder);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "File", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParamFile", ParamFile);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "File", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ExcelDataStart", ExcelDataStart.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "File", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("SheetIndex", SheetIndex.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "File", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("CSVDataStart", CSVDataStart.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "File", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("Seperator", Seperator);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "File", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("UseSeperator", UseSeperator.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "File", generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// StdInfo的设置
        /// </summary>
        private void SaveGeneralSettings()
        {
            // Writes section "Std" (item 0). Its output pair points into MTAutoImportManager
            // itself, MTOutput.OutputCSVFile, while the other file-import writers name a separate
            // output assembly. btnSave_Click calls it once unconditionally and again when item 0
            // is checked.
            try
            {
                string ConfigFormAssembly = "MTAutoImportManager";
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";
                string ConfigAssembly = "MTAutoImportManager";
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";
                string ImportManagerAssembly = "MTAutoImportManager";
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";

                // OutputAssembly equals ImportManagerAssembly here, so the config, import manager,
                // output and parser for this section all come from one assembly.
                string OutputAssembly = "MTAutoImportManager";
                string OutputMethod = "MTOutput.OutputCSVFile";
                bool IsDlgHide = false;
                bool IsStartDelay = false;
                int DelayTime = 30;

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // "Std" is repeated as a literal in all thirteen calls, and it must match the read
                // in Load and the remove in Save.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
                // The parse pair is MTAutoImportManager with MTParseFile.ParseCSVFile, the same
                // values most writers here use.
                string ParseAssembly = "MTAutoImportManager";
                string ParseMethod = "MTParseFile.ParseCSVFile";
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Std", generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ObroraMartAllUpdate的设置
        /// </summary>
        private void SaveObroraMartAllUpdateSettings()
        {
            // ObroraMartAllUpdate and ObroraMartPartialUpdate write the same keys with the same
            // output class. Only ParseAssembly and SectionName tell them apart.
            try
            {
                // Apart from the output and parse pairs, the values written here are the shared
                // file-import defaults that Std also uses.
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法

                // The output comes from PRIRONOR.Extension, the assembly that IXLATRO, RaldaVan,
                // BeiJingZalraTec, MelteRo and ObsaFen also name, each with its own type name.
                string OutputAssembly = "PRIRONOR.Extension";               //输出组件
                string OutputMethod = "PRIRONOR.Extension.Import.ObroraMart.ObroraMartOutput";             //输出方法
                // A section-specific parse assembly is paired with the shared type name
                // MTParseFile.ParseCSVFile: the type name stays the same, and only the assembly
                // changes between sections.
                string ParseAssembly = "MTParseFileForObroraMartAllUpdate";               //分析组件
                string ParseMethod = "MTParseFile.ParseCSVFile";             //分析方法
                // Holding the section name in one variable keeps all fourteen writes on the same
                // section. It must stay equal to the "ObroraMartAllUpdate" string in Load and in
                // the remove in Save.
                string SectionName = "ObroraMartAllUpdate";

                // The three flags are declared after SectionName and written last.
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                // Each of the thirteen calls passes SectionName, so changing that one variable
                // moves every key to another section.
                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                // This method writes the parse pair before the three flags, while most other
                // writers write it after DelayTime. The set of keys stored is the same either way.
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ObroraMartPartialUpdate的设置
        /// </summary>
        private void SaveObroraMartPartialUpdateSettings()
        {
            // This mirrors SaveObroraMartAllUpdateSettings, differing only in ParseAssembly and
            // SectionName.
            try
            {
                // This writer runs last in btnSave_Click, for item 21, and Load reads its section
                // through the final entry of its sections array.
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法

                string OutputAssembly = "PRIRONOR.Extension";               //输出组件
                string OutputMethod = "PRIRONOR.Extension.Import.ObroraMart.ObroraMartOutput";             //输出方法
                string ParseAssembly = "MTParseFileForObroraMartPartialUpdate";               //分析组件
                string ParseMethod = "MTParseFile.ParseCSVFile";             //分析方法
                // This must match the "ObroraMartPartialUpdate" string removed in Save.
                string SectionName = "ObroraMartPartialUpdate";

                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                // Thirteen writes, each to SectionName, in the same key order as
                // SaveObroraMartAllUpdateSettings, with the parse pair before the flags.
                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);

                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// BSoft的设置
        /// </summary>
        private void SaveFennoVelSettings()
        {
            // This writes section "FennoVel" (item 1) with output MTOutputFennoVel, together with
            // the shared config, import manager and CSV parser from MTAutoImportManager.
            try
            {
                // The six shared component values come first, followed by this section's output
                // pair.
                string ConfigFormAssembly = "MTAutoImportManager";
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";
                string ConfigAssembly = "MTAutoImportManager";
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";
                string ImportManagerAssembly = "MTAutoImportManager";
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";
                // Several other writers keep this OutputFennoVelDatabase type-name ending with
                // their own assembly: MTOutputFennoVel_Ru, _Singapore, _NJQuareRo, _PelnoZo,
                // _AlveDex and _VALVAVIK, and also MTOutputMTStar.
                string OutputAssembly = "MTOutputFennoVel";
                string OutputMethod = "MTOutputFennoVel.OutputFennoVelDatabase";
                bool IsDlgHide = false;
                bool IsStartDelay = false;
                int DelayTime = 30;

                // The literal "FennoVel" here must equal the one in Load and in the remove in Save.
                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
                // The parse pair is written last, after DelayTime, as in Std and StdSMS.
                string ParseAssembly = "MTAutoImportManager";
                string ParseMethod = "MTParseFile.ParseCSVFile";
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "FennoVel", generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// AutoDown的设置
        /// </summary>
        private void SaveAutoDownSettings()
        {
            // Writes section "AutoDown" (item 2). It is the only writer here that takes its config
            // form and config class from MTImportConfig and its import manager and output from
            // MTAutoImportForAutoDown, with only the parse pair from MTAutoImportManager.
            // btnSave_Click calls it once before testing item 2 and again when item 2 is checked.
            try
            {
                // The class names under ConfigForm and ConfigClassName are the same strings the
                // other writers use. Only the assembly paired with them differs.
                string ConfigFormAssembly = "MTImportConfig";
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";
                string ConfigAssembly = "MTImportConfig";
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";
                // The import manager and the output share one assembly, MTAutoImportForAutoDown,
                // with different type names after it.
                string ImportManagerAssembly = "MTAutoImportForAutoDown";
                string ImportManagerClassName = "MTAutoImportForAutoDown.ImportManagerForAutoDown";
                string OutputAssembly = "MTAutoImportForAutoDown";
                string OutputMethod = "MTAutoImportForAutoDown.OutputForAutoDown";
                bool IsDlgHide = false;
                bool IsStartDelay = false;
                int DelayTime = 30;
                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // All thirteen calls use the literal "AutoDown", the string that Load reads and
                // Save removes for item 2.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
                // The parse pair comes back to MTAutoImportManager and is written last.
                string ParseAssembly = "MTAutoImportManager";
                string ParseMethod = "MTParseFile.ParseCSVFile";
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AutoDown", generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// StdSMS的设置
        /// </summary>
        private void SaveStdSMSSettings()
        {
            // Writes section "StdSMS" (item 4) with the same keys and shared values as
            // SaveGeneralSettings. The differences are the section string and the output pair
            // MTOutputSMS.OutputSMSDatabase.
            try
            {
                string ConfigFormAssembly = "MTAutoImportManager";
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";
                string ConfigAssembly = "MTAutoImportManager";
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";
                string ImportManagerAssembly = "MTAutoImportManager";
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";
                string OutputAssembly = "MTOutputSMS";
                string OutputMethod = "MTOutputSMS.OutputSMSDatabase";
                bool IsDlgHide = false;
                bool IsStartDelay = false;
                int DelayTime = 30;

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // "StdSMS" is repeated in each of the thirteen calls and must match Load and Save.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
                string ParseAssembly = "MTAutoImportManager";
                string ParseMethod = "MTParseFile.ParseCSVFile";
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "StdSMS", generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Singapore的设置
        /// </summary>
        private void SaveSingaporeSettings()
        {
            // This writes section "Singapore", shown in the list as "DRAVEZO" (item 5). The
            // output comes from MTOutputFennoVel_Singapore.
            try
            {
                // Apart from the output pair and the section string, the values written here equal
                // those of SaveRussianSettings.
                string ConfigFormAssembly = "MTAutoImportManager";
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";
                string ConfigAssembly = "MTAutoImportManager";
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";
                string ImportManagerAssembly = "MTAutoImportManager";
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";
                string OutputAssembly = "MTOutputFennoVel_Singapore";
                string OutputMethod = "MTOutputFennoVel_Singapore.OutputFennoVelDatabase";
                bool IsDlgHide = false;
                bool IsStartDelay = false;
                int DelayTime = 30;
                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // "Singapore" is the string Load reads for item 5 and Save removes. The item's
                // label in the list plays no part in the file.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
                string ParseAssembly = "MTAutoImportManager";
                string ParseMethod = "MTParseFile.ParseCSVFile";
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "Singapore", generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// NJSuGuo的设置
        /// </summary>
        private void SaveNJQuareRoSettings()
        {
            // This writes section "NJQuareRo" (item 6) with output MTOutputFennoVel_NJQuareRo and
            // the shared CSV parser.
            try
            {
                // Apart from its own output pair, this writes the shared file-import components
                // and, at the end, the shared CSV parser.
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法

                string OutputAssembly = "MTOutputFennoVel_NJQuareRo";      //输出组件
                string OutputMethod = "MTOutputFennoVel_NJQuareRo.OutputFennoVelDatabase";    //输出方法
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // "NJQuareRo" must stay identical in all thirteen calls and in Load and Save.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);
                // The parse pair is declared after the flags and written last, so the key order
                // matches SaveFennoVelSettings.
                string ParseAssembly = "MTAutoImportManager";
                string ParseMethod = "MTParseFile.ParseCSVFile";
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "NJQuareRo", generalConfigElement);

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// PelnoZo的设置
        /// </summary>
        private void SavePelnoZoSettings()
        {
            // PelnoZo is the variant here whose ParseMethod is MTParseFile.ParseExcelFile rather
            // than ParseCSVFile. Its parse assembly is MTParseFileForPelnoZo.
            try
            {
                // The component values match the other writers. The output pair, parser and
                // section string are the parts specific to PelnoZo.
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法

                string OutputAssembly = "MTOutputFennoVel_PelnoZo";      //输出组件
                string OutputMethod = "MTOutputFennoVel_PelnoZo.OutputFennoVelDatabase";    //输出方法
                string ParseAssembly = "MTParseFileForPelnoZo";       //分析组件
                string ParseMethod = "MTParseFile.ParseExcelFile";         //分析方法
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // Thirteen writes go to the literal "PelnoZo". Here the parse pair is declared up
                // front but still written last, after DelayTime.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "PelnoZo", generalConfigElement);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// AlveDex的设置
        /// </summary>
        private void SaveAlveDexSettings()
        {
            // This writes section "AlveDex" (item 10). It has its own parse assembly
            // MTParseFileForAlveDex but keeps the shared MTParseFile.ParseCSVFile type name.
            try
            {
                // The shared component values come first. The output pair, parse assembly and
                // section string are specific to AlveDex.
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法

                // The output pair MTOutputFennoVel_AlveDex.OutputFennoVelDatabase is one more
                // assembly paired with the shared OutputFennoVelDatabase ending.
                string OutputAssembly = "MTOutputFennoVel_AlveDex";      //输出组件
                string OutputMethod = "MTOutputFennoVel_AlveDex.OutputFennoVelDatabase";    //输出方法
                string ParseAssembly = "MTParseFileForAlveDex";       //分析组件
                string ParseMethod = "MTParseFile.ParseCSVFile";         //分析方法
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // The literal "AlveDex" is repeated in each call and must match Load's read and
                // Save's remove for item 10.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, "AlveDex", generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// VALVAVIK的设置
        /// </summary>
        private void SaveVALVAVIKSettings()
        {
            // This writes section "VALVAVIK" (item 12) with output MTOutputFennoVel_VALVAVIK and parse
            // assembly MTParseFileForVALVAVIK. SaveBrimeNexSettings writes the same output strings.
            try
            {
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法

                string OutputAssembly = "MTOutputFennoVel_VALVAVIK";      //输出组件
                string OutputMethod = "MTOutputFennoVel_VALVAVIK.OutputFennoVelDatabase";    //输出方法
                string ParseAssembly = "MTParseFileForVALVAVIK";       //分析组件
                string ParseMethod = "MTParseFile.ParseCSVFile";         //分析方法
                // This is the only place the section name is spelled in this method. It must match
                // "VALVAVIK" in Load and Save.
                string SectionName = "VALVAVIK";
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // Every call passes SectionName, and the thirteen keys come out in the same order
                // as in SaveAlveDexSettings, with the parse pair last.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// BrimeNex的设置
        /// </summary>
        private void SaveBrimeNexSettings()
        {
            // The OutputAssembly and OutputMethod strings are the same as in SaveVALVAVIKSettings.
            // This section differs from VALVAVIK only in ParseAssembly and SectionName.
            try
            {
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法
                string OutputAssembly = "MTOutputFennoVel_VALVAVIK";      //输出组件
                string OutputMethod = "MTOutputFennoVel_VALVAVIK.OutputFennoVelDatabase";    //输出方法
                string ParseAssembly = "MTParseFileForBrimeNex";       //分析组件
                string ParseMethod = "MTParseFile.ParseCSVFile";         //分析方法
                // This must stay equal to the "BrimeNex" string in Load and in the remove in Save.
                string SectionName = "BrimeNex";
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // Writes in the same key order as SaveVALVAVIKSettings, all to SectionName.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// EMART的设置
        /// </summary>
        private void SaveIXLATROSettings()
        {
            // This writes section "IXLATRO" (item 14). The output class lives in
            // PRIRONOR.Extension and the parser in MTParseFileForIXLATRO.
            try
            {
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法

                string OutputAssembly = "PRIRONOR.Extension";      //输出组件
                // The namespace segment here is spelled "Ixlatro", while the section is "IXLATRO".
                // The two strings are independent of each other.
                string OutputMethod = "PRIRONOR.Extension.Ixlatro.Import.IXLATROOutput";    //输出方法
                // The parse assembly is MTParseFileForIXLATRO, paired with the shared ParseCSVFile
                // type name.
                string ParseAssembly = "MTParseFileForIXLATRO";       //分析组件
                string ParseMethod = "MTParseFile.ParseCSVFile";         //分析方法
                // SectionName must equal "IXLATRO", the first entry of the sections array in Load
                // and the string Save removes for item 14.
                string SectionName = "IXLATRO";
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // All thirteen keys go to SectionName in the shared order, with the parse pair
                // last.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// RaldaVan的设置
        /// </summary>
        private void SaveRaldaVanSettings()
        {
            // This writes section "RaldaVan" (item 15) with its output in PRIRONOR.Extension and
            // its parser in MTParseFileForRaldaVan.
            try
            {
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法

                string OutputAssembly = "PRIRONOR.Extension";      //输出组件
                // IXLATRO and RaldaVan put their own name segment before Import in the output type
                // name, while ObroraMart, BeijingZalratec, MelteRo and ObsaFen put it after
                // Import. Each string must be kept exactly as written.
                string OutputMethod = "PRIRONOR.Extension.RaldaVan.Import.RaldaVanOutput";    //输出方法
                string ParseAssembly = "MTParseFileForRaldaVan";       //分析组件
                string ParseMethod = "MTParseFile.ParseCSVFile";         //分析方法
                // Must equal the second entry of Load's sections array and the string Save removes
                // for item 15.
                string SectionName = "RaldaVan";
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// BeiJingZalraTec的设置
        /// </summary>
        private void SaveBeiJingZalraTecSettings()
        {
            // This writes section "BeiJingZalraTec" (item 16). The output class lives in
            // PRIRONOR.Extension.
            try
            {
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法

                string OutputAssembly = "PRIRONOR.Extension";      //输出组件
                // The casing in this type name ("BeijingZalratec") differs from SectionName. The
                // two are separate strings and need not match each other.
                string OutputMethod = "PRIRONOR.Extension.Import.BeijingZalratec.BeijingZalratecOutput";    //输出方法
                // The parse assembly MTParseFileForBeiJingZalraTec follows the section's casing,
                // not the casing of the output type.
                string ParseAssembly = "MTParseFileForBeiJingZalraTec";       //分析组件
                string ParseMethod = "MTParseFile.ParseCSVFile";         //分析方法
                // Third entry of Load's sections array, removed for item 16 in Save.
                string SectionName = "BeiJingZalraTec";
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// WuMart的设置
        /// </summary>
        private void SaveMelteRoSettings()
        {
            // This writes section "MelteRo" (item 17) with its output in PRIRONOR.Extension and
            // its parser in MTParseFileForMelteRo.
            try
            {
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法

                string OutputAssembly = "PRIRONOR.Extension";      //输出组件
                // The output type sits under PRIRONOR.Extension.Import.MelteRo, with the name
                // segment after Import.
                string OutputMethod = "PRIRONOR.Extension.Import.MelteRo.MelteRoOutput";    //输出方法
                string ParseAssembly = "MTParseFileForMelteRo";       //分析组件
                string ParseMethod = "MTParseFile.ParseCSVFile";         //分析方法
                // Fourth entry of Load's sections array, removed for item 17 in Save.
                string SectionName = "MelteRo";
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ObsaFen的设置
        /// </summary>
        private void SaveObsaFenSettings()
        {
            // This writes section "ObsaFen" (item 18) with its output in PRIRONOR.Extension and
            // its parser in MTParseFileForObsaFen.
            try
            {
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法

                string OutputAssembly = "PRIRONOR.Extension";      //输出组件
                // The output type sits under PRIRONOR.Extension.Import.ObsaFen, with the name
                // segment after Import.
                string OutputMethod = "PRIRONOR.Extension.Import.ObsaFen.ObsaFenOutput";    //输出方法
                string ParseAssembly = "MTParseFileForObsaFen";       //分析组件
                string ParseMethod = "MTParseFile.ParseCSVFile";         //分析方法
                // Fifth entry of Load's sections array, removed for item 18 in Save.
                string SectionName = "ObsaFen";
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// PridaRix的设置
        /// </summary>
        private void SavePridaRixSettings()
        {
            // This writes section "PridaRix" (item 19) with output
            // MTOutputAutoDown_PridaRix.OutputAutoDownDatabase. SaveShenZhenBridaRaSettings
            // writes the same output pair.
            try
            {
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法
                // Unlike the PRIRONOR.Extension writers, the output here is its own assembly,
                // whose name starts with MTOutputAutoDown_.
                string OutputAssembly = "MTOutputAutoDown_PridaRix";      //输出组件
                string OutputMethod = "MTOutputAutoDown_PridaRix.OutputAutoDownDatabase";    //输出方法
                string ParseAssembly = "MTParseFileForPridaRix";       //分析组件
                string ParseMethod = "MTParseFile.ParseCSVFile";         //分析方法
                // This must equal "PridaRix" in the remove in Save.
                string SectionName = "PridaRix";
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // "PridaRix" is the sixth entry of Load's sections array, for item 19, and all
                // thirteen keys go there.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ShenZhenBridaRa的设置
        /// </summary>
        private void SaveShenZhenBridaRaSettings()
        {
            // The OutputAssembly and OutputMethod strings are the same as in SavePridaRixSettings.
            // Only ParseAssembly and SectionName differ.
            try
            {
                string ConfigFormAssembly = "MTAutoImportManager";   //配置菜档的接口组件
                string ConfigForm = "MTImportConfig.FrmImportConfigForFile";    //配置菜档的接口方法
                string ConfigAssembly = "MTAutoImportManager";       //配置文件
                string ConfigClassName = "MTImportConfig.ImportConfigForFile";        //配置读取方法
                string ImportManagerAssembly = "MTAutoImportManager";     //读取配置的组件
                string ImportManagerClassName = "MTAutoImportManager.ImportManagerForFile";   //读取配置的方法
                string OutputAssembly = "MTOutputAutoDown_PridaRix";      //输出组件
                string OutputMethod = "MTOutputAutoDown_PridaRix.OutputAutoDownDatabase";    //输出方法
                string ParseAssembly = "MTParseFileForShenZhenBridaRa";       //分析组件
                string ParseMethod = "MTParseFile.ParseCSVFile";         //分析方法
                // This must equal "ShenZhenBridaRa" in the remove in Save.
                string SectionName = "ShenZhenBridaRa";
                bool IsDlgHide = false;     //是否隐藏对话窗口（输出导入结果）
                bool IsStartDelay = false;  //是否在导入后延迟执行
                int DelayTime = 30;         //延迟时间

                GeneralConfigElement generalConfigElement = new GeneralConfigElement("ConfigFormAssembly", ConfigFormAssembly);
                // "ShenZhenBridaRa" is the seventh entry of Load's sections array, for item 20,
                // and all thirteen keys go there.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigForm", ConfigForm);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigAssembly", ConfigAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ConfigClassName", ConfigClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerAssembly", ImportManagerAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ImportManagerClassName", ImportManagerClassName);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputAssembly", OutputAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("OutputMethod", OutputMethod);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsDlgHide", IsDlgHide.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("IsStartDelay", IsStartDelay.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("DelayTime", DelayTime.ToString());
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseAssembly", ParseAssembly);
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
                generalConfigElement = new GeneralConfigElement("ParseMethod", ParseMethod);
                // As in every writer here, an exception from any of these calls skips the calls
                // after it and is dropped in the empty catch below.
                ConfigManager<GeneralConfigElement>.WriteConfig(BrasaLor.Utility.ConfigFilePath, SectionName, generalConfigElement);
            }
            catch (Exception)
            {
            }
        }
    }
}
