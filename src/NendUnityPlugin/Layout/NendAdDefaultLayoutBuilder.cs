using System.Collections.Generic;
using System.Text.Json;

namespace NendUnityPlugin.Layout
{
    /// <summary>
    /// Gravity and margins for a banner, built into the JSON text the native layout call takes.
    /// Margins are in DIP.
    /// </summary>
    public class NendAdDefaultLayoutBuilder : NendAdLayoutBuilder
    {
        protected Dictionary<string, object> values = new Dictionary<string, object> { { "unit", ComplexUnit.DIP.ToString() } };

        public NendAdDefaultLayoutBuilder Gravity(int gravity)
        {
            values["gravity"] = gravity;
            return this;
        }

        public NendAdDefaultLayoutBuilder MarginLeft(float left)
        {
            values["marginLeft"] = left;
            return this;
        }

        public NendAdDefaultLayoutBuilder MarginTop(float top)
        {
            values["marginTop"] = top;
            return this;
        }

        public string Build()
        {
            return JsonSerializer.Serialize(values);
        }
    }
}
