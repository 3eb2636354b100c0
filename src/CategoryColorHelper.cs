/*
 * Maps Outlook category color values to WPF colors through one lazily created shared object, whose
 * constructor fills a static dictionary from hex strings. Callers reach it through Instance, which
 * takes a lock so the table is filled exactly once. GetColor then only reads the table and returns
 * null for values it lacks. GetTransparentColor parses the same string used for the no-color entry
 * each time it is called.
 */
using System;
using System.Collections.Generic;

namespace Outlook_Meetings
{
    class CategoryColorHelper
    {
        #region Instance_Code
        /// <summary>
        /// Stays null until the first Instance read, then is set under padlock and never reset.
        /// </summary>
        private static CategoryColorHelper instance = null;
        /// <summary>
        /// Private lock object, so outside code cannot take the same lock and block Instance.
        /// </summary>
        private static readonly object padlock = new object();

        /// <summary>
        /// Static yet filled by the instance constructor, so the table is complete only after
        /// Instance has run once. A second construction would throw on the first duplicate Add.
        /// </summary>
        private static Dictionary<Microsoft.Office.Interop.Outlook.OlCategoryColor, System.Windows.Media.Color> colorMap = new Dictionary<Microsoft.Office.Interop.Outlook.OlCategoryColor, System.Windows.Media.Color>();

        /// <summary>
        /// Private so that Instance is the only path that runs these Adds.
        /// </summary>
        private CategoryColorHelper()
        {
            // WPF reads eight hex digits as alpha, red, green, blue, so the leading 00 makes this
            // entry fully transparent. The cast is needed because ConvertFromString returns
            // object.
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorNone, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#00FFFFFF"));   //Transparent

            // Six-digit strings carry no alpha, so the converter makes these colors opaque:
            // #F07D88 becomes A=255, R=240, G=125, B=136.
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorRed, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#F07D88"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorOrange, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF8C00"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorPeach, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FECB6F"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorYellow, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFF100"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorGreen, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#5FBE7D"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorTeal, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#33BAB1"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorOlive, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#A3B367"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorBlue, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#55ABE5"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorPurple, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#A895E2"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorMaroon, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#E48BB5"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorSteel, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#B9C0CB"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkSteel, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#4C596E"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorGray, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#ABABAB"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkGray, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#666666"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorBlack, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));

            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkRed, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#910A19"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkOrange, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#CE4B28"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkPeach, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#A47332"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkYellow, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#B0A923"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkGreen, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#026802"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkTeal, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#1C6367"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkOlive, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#5C6A22"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkBlue, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#254069"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkPurple, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#562685"));
            colorMap.Add(Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkMaroon, (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#80275D"));


        }

        public static CategoryColorHelper Instance
        {
            get
            {
                // Checking and creating inside the lock means two threads reading Instance at once
                // both get the same object. Every read pays for the lock, even after creation.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new CategoryColorHelper();
                    }
                    return instance;
                }
            }
        }
        #endregion Instance_Code


        /// <summary>
        /// Captured when the single instance is built, so later changes to the working directory
        /// are not reflected here.
        /// </summary>
        public string filePathBase = Environment.CurrentDirectory;



        /// <summary>
        /// Eight digits from local time, year then month then day, with no separators.
        /// </summary>
        private string GetDateString()
        {
            return DateTime.Now.ToString("yyyyMMdd");
        }
        /// <summary>
        /// The hyphens are literal, but ':' in a custom format is the current culture's time
        /// separator, and HH gives a 24-hour clock.
        /// </summary>
        private string GetDateTimeString()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }


        /// <summary>
        /// The nullable return lets callers tell a mapped color from an unknown one without
        /// catching KeyNotFoundException.
        /// </summary>
        public System.Windows.Media.Color? GetColor(Microsoft.Office.Interop.Outlook.OlCategoryColor categoryColor)
        {
            if (colorMap.ContainsKey(categoryColor))
            {
                return colorMap[categoryColor];
            }

            // Any value with no Add in the constructor, such as an integer cast to the enum, ends
            // up here.
            return null;
        }

        /// <summary>
        /// Builds a new Color from the string on each call rather than reading the map. The result
        /// equals the olCategoryColorNone entry, with alpha 0.
        /// </summary>
        public System.Windows.Media.Color GetTransparentColor()
        {
            return (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#00FFFFFF");
        }



    }
}
