/*
 * Adds per-icon title settings to the default layout so that one JSON object carries the row's
 * gravity, its margins and each icon's title. The two per-icon maps are stored inside values by
 * reference, so every setter call made before Build shows up in its output.
 */
using System.Collections.Generic;

namespace NendUnityPlugin.Layout
{
    /// <summary>
    /// The icon row's layout: gravity and margins as for a banner, plus each icon's title
    /// visibility and colour by its index.
    /// </summary>
    public class NendAdIconLayoutBuilder : NendAdDefaultLayoutBuilder
    {
        private Dictionary<string, bool> titleVisible = new Dictionary<string, bool>();
        private Dictionary<string, string> titleColor = new Dictionary<string, string>();

        /// <summary>
        /// Putting the empty maps in values here is enough, because later calls change those same
        /// objects. TitleVisible(2, true) serializes as "titleVisible":{"2":true}, and a repeated
        /// index overwrites the earlier entry.
        /// </summary>
        public NendAdIconLayoutBuilder()
        {
            values["titleVisible"] = titleVisible;
            values["titleColor"] = titleColor;
        }

        public NendAdIconLayoutBuilder TitleVisible(int index, bool visible)
        {
            titleVisible[index.ToString()] = visible;
            return this;
        }

        public NendAdIconLayoutBuilder TitleColor(int index, string color)
        {
            titleColor[index.ToString()] = color;
            return this;
        }

        /// <summary>
        /// These hide the base setters only to return the icon builder type, so a chain such as
        /// Gravity(g).TitleVisible(0, true) still compiles. The value stored is the one the base
        /// writes.
        /// </summary>
        public new NendAdIconLayoutBuilder Gravity(int gravity)
        {
            base.Gravity(gravity);
            return this;
        }

        public new NendAdIconLayoutBuilder MarginLeft(float left)
        {
            base.MarginLeft(left);
            return this;
        }

        public new NendAdIconLayoutBuilder MarginTop(float top)
        {
            base.MarginTop(top);
            return this;
        }
    }
}
