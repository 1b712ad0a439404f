/*
 * Names shared across plugins: scan paths, numeric exchange permission IDs, and the same IDs as
 * Security.Permission values, so code can use either the raw UInt64 or the struct form.
 */
using System;

namespace Zenronex.Plugins.Contracts
{
    public class Consts
    {
        public class Scans
        {
            public static string User = @"/Scans/User";
            public static string Admin = @"/Scans/Admin";
            public static string Basic = @"/Scans/Basic";
        }

        public class Permissions
        {
            public static UInt64 AMEX = 0;
            public static UInt64 NYSE = 1;
            public static UInt64 NASD = 2;
            public static UInt64 ARCA = 3;
            public static UInt64 OTCBB = 4;

        };

        public class ExchangePerms
        {
            /// <summary>
            /// Each UInt64 turns into a Security.Permission through its implicit operator, so
            /// ExgAMEX holds a Permission whose ID is 0.
            /// </summary>
            public static Security.Permission ExgAMEX = Permissions.AMEX;
            public static Security.Permission ExgNYSE = Permissions.NYSE;
            public static Security.Permission ExgNASD = Permissions.NASD;
            public static Security.Permission ExgARCA = Permissions.ARCA;
            public static Security.Permission ExgOTCBB = Permissions.OTCBB;


        }
    }
}
