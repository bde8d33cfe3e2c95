// Stand-in for MyBox (namespace MyBox): the [Separator] inspector attribute. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyBox
{
    public class SeparatorAttribute : PropertyAttribute
    {
        public string Title { get; }

        public SeparatorAttribute(string title = null)
        {
            Title = title;
        }
    }
}
