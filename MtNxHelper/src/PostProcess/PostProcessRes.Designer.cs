namespace MtNxHelper.PostProcess {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was written in the form that the StronglyTypedResourceBuilder generates.
    // To add or remove a member, edit the .ResX file beside it and add the property here.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PostProcessRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PostProcessRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MtNxHelper.PostProcess.PostProcessRes", typeof(PostProcessRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Electrode.
        /// </summary>
        internal static string Electrode {
            get {
                return ResourceManager.GetString("Electrode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Found {0} gouge motions..
        /// </summary>
        internal static string Found_gouge_motions {
            get {
                return ResourceManager.GetString("Found_gouge_motions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine.
        /// </summary>
        internal static string Machine {
            get {
                return ResourceManager.GetString("Machine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Part.
        /// </summary>
        internal static string Part {
            get {
                return ResourceManager.GetString("Part", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Post name.
        /// </summary>
        internal static string Post_name {
            get {
                return ResourceManager.GetString("Post_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The electrode is not programmed and the program sheet cannot be generated.
        /// </summary>
        internal static string The_electrode_is_not_programmed_and_the_program_sheet_cannot_be_generated {
            get {
                return ResourceManager.GetString("The_electrode_is_not_programmed_and_the_program_sheet_cannot_be_generated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following tool numbers are inconsistent in the output. Please reset the tool numbers..
        /// </summary>
        internal static string The_following_tool_numbers_are_inconsistent_in_output_Please_reset_the_tool_numbers {
            get {
                return ResourceManager.GetString("The_following_tool_numbers_are_inconsistent_in_output_Please_reset_the_tool_numbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The names of the electrode program groups are inconsistent and the program sheet cannot be generated.
        /// </summary>
        internal static string The_names_of_the_electrode_program_groups_are_inconsistent_and_the_program_sheet_cannot_be_generated {
            get {
                return ResourceManager.GetString("The_names_of_the_electrode_program_groups_are_inconsistent_and_the_program_sheet_cannot_be_generated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The output post processing file failed.
        /// </summary>
        internal static string The_output_post_processing_file_failed {
            get {
                return ResourceManager.GetString("The_output_post_processing_file_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to : the program group changes tools multiple times.
        /// </summary>
        internal static string The_program_group_changes_tools_multiple_times {
            get {
                return ResourceManager.GetString("The_program_group_changes_tools_multiple_times", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  The tool holder collided in {0} gouging movements..
        /// </summary>
        internal static string The_tool_holder_collided_with_gouging_movements {
            get {
                return ResourceManager.GetString("The_tool_holder_collided_with_gouging_movements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to has no tool number. Please check the tool settings..
        /// </summary>
        internal static string There_is_no_tool_number_Please_check_the_tool_settings {
            get {
                return ResourceManager.GetString("There_is_no_tool_number_Please_check_the_tool_settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Workpiece Setting Remark.
        /// </summary>
        internal static string Workpiece_Setting_Remark {
            get {
                return ResourceManager.GetString("Workpiece_Setting_Remark", resourceCulture);
            }
        }
    }
}
