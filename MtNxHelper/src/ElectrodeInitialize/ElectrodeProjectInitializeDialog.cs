/*
 * Block Styler dialog that edits the electrode project information held in Data. initialize_cb
 * finds the blocks, builds the material and tolerance lists from configuration, and writes their
 * first entries into Data as defaults. It also hides fields that the current configuration does
 * not use. dialogShown_cb then copies Data into the blocks, and update_cb copies each edited block
 * back into Data. Data must therefore be set before Show. The caller reads the edited Data after
 * the dialog closes; apply_cb does nothing.
 */
namespace MtNxHelper.ElectrodeInitialize
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Resources;
    using MtEntity.Config;
    using MtNxHelper.Base;
    using MtNxHelper.ElectrodeInputOut;
    using NXOpen;
    using NXOpen.BlockStyler;

    internal class ElectrodeProjectInitializeDialog : DialogBase
    {
        /// <summary>
        /// The block fields stay null until initialize_cb looks them up by their names in the
        /// dialog layout.
        /// </summary>
        private StringBlock stringMoldNumber = null;
        private StringBlock stringElectrodeNumberPrefix = null;
        private StringBlock stringPartMaterial = null;
        private StringBlock stringTolerance = null;
        private StringBlock stringComponentName = null;
        private StringBlock stringMoldName = null;
        private StringBlock stringCustomerMoldNumber = null;
        private StringBlock stringNumberOfParts = null;

        public ElectrodeProjectInitializeData Data { get; set; }

        protected override byte[] DlxResource
        {
            get => MtDialog.Properties.Resources.ElectrodeProjectInitializeDialog;
        }

        protected override ResourceManager DlxLableResource
        {
            get => ElectrodeProjectInitializeRes.ResourceManager;
        }

        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
            // Runs after initialize_cb, so the default material and tolerance chosen there already
            // appear in the fields.
            this.LoadBaseData();
        }

        private void LoadBaseData()
        {
            this.stringMoldNumber.GetProperties().SetString("Value", this.Data.ProjectInformaion.Mold_Number);
            this.stringElectrodeNumberPrefix.GetProperties().SetString("Value", this.Data.ProjectInformaion.Electrode_Number_Prefix);
            this.stringComponentName.GetProperties().SetString("Value", this.Data.ProjectInformaion.Component_Name);
            this.stringPartMaterial.GetProperties().SetString("Value", this.Data.ProjectInformaion.Materials);
            this.stringTolerance.GetProperties().SetString("Value", this.Data.ProjectInformaion.Tolerance);
            // Mold name and customer mold number always start blank here, whatever values Data
            // holds.
            this.stringMoldName.GetProperties().SetString("Value", string.Empty);
            this.stringCustomerMoldNumber.GetProperties().SetString("Value", string.Empty);
            this.stringNumberOfParts.GetProperties().SetString("Value", this.Data.ProjectInformaion.Number_Of_Parts);
        }

        public override void initialize_cb()
        {
            try
            {
                this.stringMoldNumber = (StringBlock)this.theDialog.TopBlock.FindBlock("stringMoldNumber");
                this.stringElectrodeNumberPrefix = (StringBlock)this.theDialog.TopBlock.FindBlock("stringElectrodeNumberPrefix");
                this.stringPartMaterial = (StringBlock)this.theDialog.TopBlock.FindBlock("stringPartMaterial");
                this.stringTolerance = (StringBlock)this.theDialog.TopBlock.FindBlock("stringTolerance");
                this.stringComponentName = (StringBlock)this.theDialog.TopBlock.FindBlock("stringComponentName");
                this.stringMoldName = (StringBlock)this.theDialog.TopBlock.FindBlock("stringMoldName");
                this.stringCustomerMoldNumber = (StringBlock)this.theDialog.TopBlock.FindBlock("stringCustomerMoldNumber");
                this.stringNumberOfParts = (StringBlock)this.theDialog.TopBlock.FindBlock("stringNumberOfParts");

                // Material names come from one configuration string split on ";" or ",". Empty
                // pieces and repeats are dropped, and the first-seen order is kept. Example:
                // "P20;718,P20" gives ["P20", "718"].
                var data = ConfigData.Config.DefaultElectrodeBaseConfig;
                var items = new List<string>();
                foreach (var item in data.PartMaterialsBaseInformation.Split(new string[] { ";", "," }, System.StringSplitOptions.RemoveEmptyEntries).ToList())
                {
                    if (string.IsNullOrEmpty(item) || items.Contains(item))
                    {
                        continue;
                    }

                    items.Add(item);
                }

                // The first listed material is used only when Data has none, so a material loaded
                // from the project is kept.
                if (string.IsNullOrEmpty(this.Data.ProjectInformaion.Materials) && items.Count > 0)
                {
                    this.Data.ProjectInformaion.Materials = items[0];
                }

                this.stringPartMaterial.GetProperties().SetStrings("ListItems", items.ToArray());

                items = new List<string>();
                // The tolerance list holds template names in configuration order. The first name
                // becomes the default only when Data has no tolerance.
                foreach (var item in MtEntity.Config.ConfigData.Config.DefaultElectrodeBaseConfig.ElectrodeToleranceTemplates)
                {
                    items.Add(item.Name);
                }

                this.stringTolerance.GetProperties().SetStrings("ListItems", items.ToArray());
                if (string.IsNullOrEmpty(this.Data.ProjectInformaion.Tolerance) && items.Count > 0)
                {
                    this.Data.ProjectInformaion.Tolerance = items[0];
                }

                // Single mode creates no separate component part, so its name field is hidden.
                if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Single)
                {
                    this.stringComponentName.GetProperties().SetLogical("Show", false);
                }

                // The three extra fields are shown or hidden together by the
                // ElectrodeMoreInformation setting.
                this.stringMoldName.GetProperties().SetLogical("Show", ConfigData.Config.ElectrodeMoreInformation);
                this.stringCustomerMoldNumber.GetProperties().SetLogical("Show", ConfigData.Config.ElectrodeMoreInformation);
                this.stringNumberOfParts.GetProperties().SetLogical("Show", ConfigData.Config.ElectrodeMoreInformation);
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Each change copies only the edited block's value into Data. Exceptions are shown in a
        /// box, and 0 is always returned.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == this.stringMoldNumber)
                {
                    this.Data.ProjectInformaion.Mold_Number = this.stringMoldNumber.GetProperties().GetString("Value");
                }
                else if (block == this.stringElectrodeNumberPrefix)
                {
                    // Changing the prefix rebuilds Component_Name as prefix plus the configured
                    // suffix, and overwrites the component field. A name typed earlier is
                    // replaced.
                    this.Data.ProjectInformaion.Electrode_Number_Prefix = this.stringElectrodeNumberPrefix.GetProperties().GetString("Value");
                    this.Data.ProjectInformaion.Component_Name = this.Data.ProjectInformaion.Electrode_Number_Prefix + ConfigData.Config.ElectrodeComponentSuffix;
                    this.stringComponentName.GetProperties().SetString("Value", this.Data.ProjectInformaion.Component_Name);
                }
                else if (block == this.stringPartMaterial)
                {
                    this.Data.ProjectInformaion.Materials = this.stringPartMaterial.GetProperties().GetString("Value");
                }
                else if (block == this.stringComponentName)
                {
                    this.Data.ProjectInformaion.Component_Name = this.stringComponentName.GetProperties().GetString("Value");
                }
                else if (block == this.stringTolerance)
                {
                    this.Data.ProjectInformaion.Tolerance = this.stringTolerance.GetProperties().GetString("Value");
                }
                else if (block == this.stringMoldName)
                {
                    this.Data.ProjectInformaion.Mold_Name = this.stringMoldName.GetProperties().GetString("Value");
                }
                else if (block == this.stringCustomerMoldNumber)
                {
                    this.Data.ProjectInformaion.Customer_Mold_Number = this.stringCustomerMoldNumber.GetProperties().GetString("Value");
                }
                else if (block == this.stringNumberOfParts)
                {
                    this.Data.ProjectInformaion.Number_Of_Parts = this.stringNumberOfParts.GetProperties().GetString("Value");
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }
    }
}
