/*
 * Serializable license flag, set false by fnInitialization.
 */
using System;

namespace RobustInspector
{
    [Serializable()]
    public class ClsLicense
    {
        public bool bLicense;

        public void fnInitialization()
        {
            bLicense = false;
        }
    }
}
