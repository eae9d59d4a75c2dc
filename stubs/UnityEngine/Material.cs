// Stand-in for UnityEngine.Material: keeps the colours set on it by property name; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();

        internal Material(string name) { this.name = name; }

        public void SetColor(string propertyName, Color color) { mColors[propertyName] = color; }
    }
}
