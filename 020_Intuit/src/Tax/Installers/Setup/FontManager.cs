/*
 * Builds Font objects for the UI through one shared instance, and falls back to the system default
 * font family when the requested family cannot be built. Instance creates that object lazily with
 * double-checked locking on a static lock object. The short GetUIFont overload passes fixed
 * defaults to the full one, which logs each failure, shows a message box if the fallback also
 * fails, and then rethrows.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{

    public class FontManager
    {
		private static object m_syncRoot = new object();
        /// <summary>
        /// Marked volatile so that the first null check in Instance, made without the lock, reads
        /// the latest published reference.
        /// </summary>
        private static volatile FontManager s_instance;


		#region Public methods

		public static FontManager Instance
		{
			get
			{
				if (s_instance == null)
				{
					lock (m_syncRoot)
					{
						// The second check inside the lock stops two threads that both saw null
						// from each creating an instance.
						if (s_instance == null)
						{
							s_instance = new FontManager();
						}
					}
				}

				return s_instance;
			}
		}



        /// <summary>
        /// Getter to return a resolution specific font
        /// </summary>
        /// <param name="familyName"></param>
        /// <param name="emSize"></param>
        public Font GetUIFont( string familyName, float emSize)
        {
            // Callers of this overload always get a bold font measured in points, with GDI
            // character set 0.
            return GetUIFont(familyName, emSize, FontStyle.Bold, GraphicsUnit.Point, 0);
        }

        /// <summary>
        /// Getter to return a resolution specific font
        /// </summary>
        /// <param name="familyName"></param>
        /// <param name="emSize"></param>
        public Font GetUIFont( string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet)
        {
            Font displayFont = null;

            try
            {
                displayFont = new Font(familyName, emSize, style, unit, gdiCharSet);
            }

            catch (System.Exception e)
            {
                ApplicationUtils.WriteLiteLog("Exception: " + e);

                try
                {
                    /* on primary failure, fall back to the system default font family */
                    displayFont = new Font(SystemFonts.DefaultFont.FontFamily, emSize, style, unit, gdiCharSet);

                }

                catch (System.Exception e2)
                {
                    ApplicationUtils.WriteLiteLog("Exception: " + e2);

                    // The message shows the text of the first failure, while the rethrow below
                    // passes the fallback failure e2 to the caller.
                    MessageBox.Show(string.Format("Error accessing System Default font\n {0}", e.Message), "System Fonts Error", MessageBoxButtons.OK);

                    throw;
                }

            }

            return displayFont;
        }


		#endregion

    }
}
