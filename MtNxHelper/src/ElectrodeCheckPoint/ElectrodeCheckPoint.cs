/*
 * Runs a batch check-point command over electrode parts taken from the displayed assembly, and
 * lists each part's outcome once the dialog closes. Main clears the shared infos list, creates the
 * settings object, fills its part list with InitData and shows the dialog. Any messages that
 * ToCheckPoint adds to infos before Show returns are then listed together in one listing window.
 * ElectordeBatchCheckPointData carries the dialog settings, seeded from the default check-point
 * template, and one CheckPointViewPart per part. Each entry's DataExists flag tells ToCheckPoint
 * whether saved points already exist, and ReturnAsm puts back the display part recorded by
 * InitData.
 */
using MtEntity;
using MtEntity.Config;
using MtImsLibrary;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.ElectrodeCheckPoint
{
    public class ElectordeBatchCheckPoint
    {
        /// <summary>
        /// Main and ToCheckPoint both use this list. Main clears it at the start of every run, so
        /// messages from an earlier run are not listed again.
        /// </summary>
        private static List<string> infos = new List<string>();

        public static void Main()
        {
            infos.Clear();
            ElectordeBatchCheckPointDialog electordeBatchCheckPointDialog = new ElectordeBatchCheckPointDialog();
            electordeBatchCheckPointDialog.Data = new ElectordeBatchCheckPointData();
            electordeBatchCheckPointDialog.Data.InitData();
            electordeBatchCheckPointDialog.Show();
            // The listing window opens only when at least one part produced a message, so a run
            // with no messages shows nothing.
            if (infos.Count > 0)
            {
                PubTools.ShowListingWindow(infos.ToArray());
            }
        }

        /// <summary>
        /// Makes the check points of each listed part (a part that has them already only with
        /// RebuildAll) with the dialog's pin, tolerances and face settings, saves them beside the
        /// part (uploaded with UploadData) and lists each part's outcome. Tolerances of 0 and 0
        /// keep each electrode's own. The assembly is displayed again at the end.
        /// </summary>
        public static void ToCheckPoint(ElectordeBatchCheckPointData data)
        {
            // The dialog values are written into the shared template once, before the loop. That
            // same template object is handed to every part in the constructor below, so all parts
            // in a run use identical face and count settings.
            data.CheckPointConfig.MaxNumberOfFacesForEntities = data.MaximumNumberOfCheckpoints;
            data.CheckPointConfig.IsAllShapeFaces = data.AllFace;
            data.CheckPointConfig.IsSimpleShapeFaces = data.SimpleAppearance;
            data.CheckPointConfig.IsSpecifyFaceColor = data.SpecifyColor;
            data.CheckPointConfig.ElectrodeShapeFitingFaceColor = data.ColorId;
            foreach (CheckPointViewPart viewPart in data.ViewParts)
            {
                // Parts with saved data are skipped unless RebuildAll is set. With RebuildAll,
                // every listed part is rebuilt.
                if (viewPart.DataExists && !data.RebuildAll)
                {
                    continue;
                }

                // Each part becomes the display part before it is analysed. The display stays on
                // the last processed part until ReturnAsm is called after the loop.
                PubTools.SetDisPlay(viewPart.Part);
                string name = viewPart.Part.JournalIdentifier;
                var electordePart = new ElectordeCheckPointPart(viewPart.Part) { CheckPointConfig = data.CheckPointConfig, MainProbeStylus = data.CheckPinName };
                // A nonzero value on either side overrides both values. For example, with
                // UpperTolerance 0.05 and LowerTolerance 0, the part gets 0.05 and 0 rather than
                // its own lower tolerance.
                if (data.UpperTolerance != 0 || data.LowerTolerance != 0)
                {
                    electordePart.UpperTolerance = data.UpperTolerance;
                    electordePart.LowerTolerance = data.LowerTolerance;
                }

                try
                {
                    electordePart.Analyze();
                    // Point data is built only when Analyze finished loading. Otherwise the next
                    // check sends the part to the warning branch.
                    if (electordePart.IsLoadDataFinish)
                    {
                        electordePart.CreateCheckPointData();
                    }

                    // Three outcomes follow. A load failure or an empty set of shape points lists
                    // the warnings, and a failed CheckDataSort lists its prompt. Only the
                    // remaining case saves the file and marks the part.
                    if (!electordePart.IsLoadDataFinish || electordePart.ElectrodeShapePoints.Count == 0)
                    {
                        infos.Add(name + Environment.NewLine + string.Join(Environment.NewLine, electordePart.WarningInfos));
                    }
                    else if (!electordePart.CheckDataSort())
                    {
                        infos.Add(name + Environment.NewLine + electordePart.PromptInfoation);
                    }
                    else
                    {
                        electordePart.SaveCheckPointToFile(data.UploadData);
                        // Once the part is marked, a later run in the same dialog without
                        // RebuildAll skips it.
                        viewPart.DataExists = true;
                        infos.Add(name + ": " + ElectrodeCheckPointRes.Saved_points + " " + electordePart.AllCheckPoints.Count);
                    }
                }
                catch (Exception ex)
                {
                    infos.Add(name + Environment.NewLine + ex.Message);
                }
                finally
                {
                    // Destroy runs on every outcome, including thrown exceptions and the failure
                    // branches above.
                    electordePart.Destroy();
                }
            }

            data.ReturnAsm();
        }
    }

    /// <summary>
    /// Holds the dialog's settings and its part list. The constructor seeds the settings from the
    /// default template, and the list stays empty until InitData or AddPart runs.
    /// </summary>
    public class ElectordeBatchCheckPointData
    {
        public string CheckPinName { get; set; }
        public double UpperTolerance { get; set; }
        public double LowerTolerance { get; set; }
        public int MaximumNumberOfCheckpoints { get; set; }
        public bool AllFace { get; set; }
        public bool SimpleAppearance { get; set; }
        public bool SpecifyColor { get; set; }
        public bool RebuildAll { get; set; }
        public bool UploadData { get; set; }
        public int ColorId { get; set; }

        public List<CheckPointViewPart> ViewParts { get; set; }
        public Part Display { get; set; }
        public ElectrodeCheckPointTemplate CheckPointConfig { get; set; }

        public ElectordeBatchCheckPointData()
        {
            ViewParts = new List<CheckPointViewPart>();
            // The settings are read from the Clone of the configured default template. This same
            // object is later given to every check-point part.
            CheckPointConfig = (ElectrodeCheckPointTemplate)ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();
            CheckPinName = CheckPointConfig.DefaultProbeStylus;
            MaximumNumberOfCheckpoints = CheckPointConfig.MaxNumberOfFacesForEntities;
            AllFace = CheckPointConfig.IsAllShapeFaces;
            SimpleAppearance = CheckPointConfig.IsSimpleShapeFaces;
            SpecifyColor = CheckPointConfig.IsSpecifyFaceColor;
            ColorId = CheckPointConfig.ElectrodeShapeFitingFaceColor;
            ElectrodeEnums = new List<ObjectTypeEnum>();
            ElectrodeEnums.Add(ObjectTypeEnum.ElectrodeAssembly);
            ElectrodeEnums.Add(ObjectTypeEnum.ElectrodeComponent);
            ElectrodeEnums.Add(ObjectTypeEnum.ElectrodeBasePart);
            ElectrodeEnums.Add(ObjectTypeEnum.ElectrodeShapePart);
            ElectrodeEnums.Add(ObjectTypeEnum.Prisms);
            ElectrodeEnums.Add(ObjectTypeEnum.MiddleSheet);
        }
        /// <summary>
        /// These object types count as electrode parts. The displayed part must not be one of them,
        /// and a child component must be one of them to be listed.
        /// </summary>
        List<ObjectTypeEnum> ElectrodeEnums;
        public void InitData()
        {
            

            List<string> components = new List<string>();
            List<Part> partNames = new List<Part>();
            UFSession ufs = UFSession.GetUFSession();
            Display = Session.GetSession().Parts.Display;
            PartAssemblyComponents attribute = Display.GetProperty<PartAssemblyComponents>();
            // When the displayed part is itself one of these types, no children are scanned and
            // ViewParts stays empty.
            if (!ElectrodeEnums.Contains(attribute.Object_Type))
            {
                if (Display.ComponentAssembly.RootComponent != null)
                {
                    // Only the direct children of the root component are examined; deeper
                    // components are not.
                    foreach (Component component in Display.ComponentAssembly.RootComponent.GetChildren())
                    {
                        // Components are filtered by display name. After the first component with
                        // a given name, later ones with the same name are skipped without their
                        // attribute being read.
                        if (components.Contains(component.DisplayName))
                        {
                            continue;
                        }
                        else
                        {
                            components.Add(component.DisplayName);
                        }
                        ElectrodeAttribute eAttribute = component.GetProperty<ElectrodeAttribute>();
                        if (ElectrodeEnums.Contains(eAttribute.Object_Type))
                        {
                            Part partItem = (Part)component.Prototype;
                            // Several instances of one prototype part give a single entry.
                            if (!partNames.Contains(partItem))
                            {
                                partNames.Add(partItem);
                            }
                        }
                    }
                }
            }
            // Each collected part is wrapped and its saved check points are read, which sets
            // DataExists.
            foreach (Part partItem in partNames)
            {
                CheckPointViewPart part = new CheckPointViewPart(partItem);
                ViewParts.Add(part);
                GetCheckPointData(part);
            }

        }

        /// <summary>
        /// Adds a part file chosen by the user (opened when it is not loaded yet) to the list,
        /// once; returns null when the part is listed already.
        /// </summary>
        public CheckPointViewPart AddPart(string file)
        {
            // A part that is already loaded is reused. Otherwise the file is opened, and its load
            // status is discarded.
            Part partItem = PubTools.GetPart(file) ?? Session.GetSession().Parts.Open(file, out PartLoadStatus _);
            if (ViewParts.Any(v => v.Part == partItem))
            {
                return null;
            }

            CheckPointViewPart part = new CheckPointViewPart(partItem);
            ViewParts.Add(part);
            GetCheckPointData(part);
            return part;
        }

        /// <summary>
        /// Gives the view part's own check-point object the shared template and reads any saved
        /// points. DataExists records whether they loaded, and ToCheckPoint later uses it to skip
        /// the part.
        /// </summary>
        void GetCheckPointData(CheckPointViewPart viewPart)
        {
            viewPart.ElectordeCheckPoint.CheckPointConfig = this.CheckPointConfig;
            viewPart.ElectordeCheckPoint.OpenCheckPointFromFile();
            viewPart.DataExists = viewPart.ElectordeCheckPoint.IsLoadPoint;
        }

        /// <summary>
        /// Restores the display part captured in InitData, after ToCheckPoint has switched the
        /// display from part to part.
        /// </summary>
        public void ReturnAsm()
        {
            PubTools.SetDisPlay(Display);
        }
    }

    /// <summary>
    /// Pairs a part with a check-point object that is used here only to read saved points.
    /// ToCheckPoint builds a separate ElectordeCheckPointPart to rebuild the points, then sets
    /// DataExists on this entry.
    /// </summary>
    public class CheckPointViewPart
    {
        public bool DataExists { get; set; }
        public Part Part { get; set; }
        public ElectordeCheckPointPart ElectordeCheckPoint { get; set; }

        public CheckPointViewPart(Part part)
        {
            Part = part;
            ElectordeCheckPoint = new ElectordeCheckPointPart(part);
        }
    }

}
