/*
 * Unity PropertyAttribute that only holds inspector display options as named properties, set where
 * it is used, as in [InspectorProperty(Indent = 1, Disabled = true)].
 */
using UnityEngine;

namespace QUAVENOR
{
    public class InspectorPropertyAttribute : PropertyAttribute
    {
        public bool HideInEditorMode { get; set; }

        public bool HideInRunningMode { get; set; }

        public bool Disabled { get; set; }

        public string ShowIf { get; set; }

        public float Indent { get; set; }

        public float BeforeSpace { get; set; }

        public float AfterSpace { get; set; }
    }
}
