using System;

namespace DupInOut.Classes
{
    public class BugFixes_ThirdPartyLibs
    {
        public string OverrideNullStrVal_TagLibSharp(string tag)
        {
            // TagLib-Sharp fix: When tag null, it throws NullReferenceException
            if (string.IsNullOrEmpty(tag))
                return "";

            return tag;
        }
    }
}
