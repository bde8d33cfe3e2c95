// Stand-in for Bearroll GDOC (namespace Bearroll.GDOC_Internal): GDOC_ReportData, culling statistics. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bearroll.GDOC_Internal
{
    public struct GDOC_ReportData
    {
        public int frameLag;
        public int occludeeCount;
        public int staticOccludeeCount;
        public int dynamicOccludeeCount;
        public int visibleCount;
        public int fullCount;
    }

    public enum GDOC_UpdateMode
    {
        Static,
        Dynamic,
    }
}
