// Stand-in for the IntelliLock licence providers that the access-control library names in its
// [LicenseProvider(...)] attributes. Like a licence server that can't be reached, they always
// refuse: no licence is ever granted.
using System;
using System.ComponentModel;

public class IntelliLockLicenseProvider : LicenseProvider
{
    public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
    {
        if (allowExceptions)
        {
            throw new LicenseException(type, instance);
        }
        return null;
    }
}

public class Accesslogicwin : IntelliLockLicenseProvider
{
}
