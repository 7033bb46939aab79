/*
 * Returns the general-purpose images for the active theme. Each static property reads
 * Settings.ActiveTheme every time it is called. It returns the matching bitmap from the
 * IconExperienceG or FontAwesome resource class, or else the one from Properties.Resources, so a
 * theme change shows on the next read with no reset or call order to follow. Only Add, Delete,
 * Folder, Save and SaveAs test for FontAwesome. All the other getters test IconExperienceG alone,
 * so under FontAwesome they fall back to the Properties.Resources image.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.Resources
{
    /// <summary>
    /// Has no fields and holds no state; every member is a read-only static getter, so callers can
    /// bind to these names without tracking which theme is active.
    /// </summary>
    public static class Common
    {
        public static Bitmap Add
        {
            get
            {
                // Worked case: with ActiveTheme set to FontAwesome this test fails, the next one
                // matches and plus_solid16 is returned. With any other Theme value both tests fail
                // and add_16 is returned.
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.plus_16;
                }
                else if (Settings.ActiveTheme == Theme.FontAwesome)
                {
                    return GALMETRA.DataManagement.Resources.FontAwesome.plus_solid16;
                }
                // Properties.Resources is the fallback for every Theme value not matched above,
                // not only for a missing or default setting.
                return GALMETRA.DataManagement.Resources.Properties.Resources.add_16;
            }
        }
        /// <summary>
        /// Delete has the same three-way shape as Add. Each theme that should have its own image
        /// needs its own branch, and a theme left out gets the Properties.Resources image.
        /// </summary>
        public static Bitmap Delete
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.delete_16;
                }
                else if (Settings.ActiveTheme == Theme.FontAwesome)
                {
                    return GALMETRA.DataManagement.Resources.FontAwesome.trash_alt_solid;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.delete;
            }
        }
        /// <summary>
        /// Folder is the last of the three-way getters before Save and SaveAs. The single-theme
        /// pattern that starts at Refresh would send FontAwesome to folder_16.
        /// </summary>
        public static Bitmap Folder
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.folder;
                }
                else if (Settings.ActiveTheme == Theme.FontAwesome)
                {
                    return GALMETRA.DataManagement.Resources.FontAwesome.folder_solid;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.folder_16;
            }
        }
        /// <summary>
        /// Save and SaveAs share resources in two of their three branches, so editing one of the
        /// two without the other changes only part of the pair.
        /// </summary>
        public static Bitmap Save
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.floppy_disk_16;
                }
                else if (Settings.ActiveTheme == Theme.FontAwesome)
                {
                    return GALMETRA.DataManagement.Resources.FontAwesome.save_solid;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.floppy_disk;
            }
        }
        /// <summary>
        /// Only the IconExperienceG branch gives SaveAs an image (floppy_disks_16) different from
        /// the one Save returns.
        /// </summary>
        public static Bitmap SaveAs
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.floppy_disks_16;
                }
                else if (Settings.ActiveTheme == Theme.FontAwesome)
                {
                    // This is the same save_solid resource Save returns under FontAwesome, so
                    // under that theme the two properties give the same image.
                    return GALMETRA.DataManagement.Resources.FontAwesome.save_solid;
                }
                // This is the same floppy_disk fallback Save uses.
                return GALMETRA.DataManagement.Resources.Properties.Resources.floppy_disk;
            }
        }
        /// <summary>
        /// From here to the end, each getter tests IconExperienceG only. For example, Refresh under
        /// FontAwesome skips the branch and returns refresh_16.
        /// </summary>
        public static Bitmap Refresh
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.refreshG_16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.refresh_16;
            }
        }
        /// <summary>
        /// Clear maps broom_16 in the IconExperienceG set to brush in the default set, so the two
        /// resource names differ here.
        /// </summary>
        public static Bitmap Clear
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.broom_16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.brush;
            }
        }
        public static Bitmap ZoomIn
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.zoom_in_16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.zoom_in;
            }
        }
        public static Bitmap ZoomOut
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.zoom_out_16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.zoom_out;
            }
        }
        public static Bitmap NoteAdd
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.sticky_note_plus;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.note_add;
            }
        }
        public static Bitmap NoteDelete
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.sticky_note_delete;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.note_delete;
            }
        }
        /// <summary>
        /// ArrowUp and ArrowDown form a pair. Adding a theme branch to only one of them would draw
        /// the two arrows from different resource sets under that theme.
        /// </summary>
        public static Bitmap ArrowUp
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    
                    return GALMETRA.DataManagement.Resources.IconExperienceG.nav_up_16;
                } 
                return GALMETRA.DataManagement.Resources.Properties.Resources.arrow_up_blue;
            }
        }
        public static Bitmap ArrowDown
        {
            get
            {    if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.nav_down_16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.arrow_down_blue;
            }
        }
        /// <summary>
        /// DocumentNew, DocumentDelete and DocumentEdit each map to a resource of their own in both
        /// sets, so under IconExperienceG the three stay distinct.
        /// </summary>
        public static Bitmap DocumentNew
        {
            get
            {  
                if (Settings.ActiveTheme== Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.document_new_16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.document_plain_new;
            }
        }
        public static Bitmap DocumentDelete
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.document_delete_16;
                }

                return GALMETRA.DataManagement.Resources.Properties.Resources.document_delete;
            }
        }
        public static Bitmap DocumentEdit
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.document_edit_16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.document_edit;
            }
        }
        /// <summary>
        /// Rename uses pencil_16 or pencil. It shares no resource with DocumentEdit.
        /// </summary>
        public static Bitmap Rename
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.pencil_16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.pencil;
            }
        }
        /// <summary>
        /// Photo follows the single-theme pattern, so FontAwesome gets photo_landscape.
        /// </summary>
        public static Bitmap Photo
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return GALMETRA.DataManagement.Resources.IconExperienceG.photo_landscape_16;

                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.photo_landscape;
            }
        }

        /// <summary>
        /// The unqualified IconExperienceG here resolves to the same
        /// GALMETRA.DataManagement.Resources.IconExperienceG class the other getters name in full,
        /// because this class sits in that namespace.
        /// </summary>
        public static Bitmap WindowLeft
        {
            get
            {
                if(Settings.ActiveTheme== Theme.IconExperienceG)
                {
                    return IconExperienceG.window_left_16;
                }

                return GALMETRA.DataManagement.Resources.Properties.Resources.window_previous;
            }
        }
        /// <summary>
        /// WindowRight, like WindowLeft, names IconExperienceG unqualified. Its fallback
        /// window_next is paired with the window_previous that WindowLeft returns.
        /// </summary>
        public static Bitmap WindowRight
        {
            get
            {
                if (Settings.ActiveTheme == Theme.IconExperienceG)
                {
                    return IconExperienceG.window_right_16;
                }
                return GALMETRA.DataManagement.Resources.Properties.Resources.window_next;
            }
        }
    }
}
