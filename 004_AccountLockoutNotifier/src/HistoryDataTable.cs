/*
 * Builds the history grids of the site's home page from the stored lockouts (LockedAccountDetail)
 * of a domain whose lockout time falls in a range: every lockout, or the unlocked ones with how
 * and when they were unlocked. Times are stored in UTC and shown in local time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using ElreVan.Utilities;
using GalneTro;

namespace AccountLockoutNotifier
{
    public static class HistoryDataTable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetAccountLockoutHistoryTable(string domainName, DateTime from, DateTime to)
        {
            Tracer.LogEntrace(domainName, from, to);
            DataTable table = NewTable(false);
            foreach (LockoutUserDetail detail in GetLockouts(domainName, from, to))
                table.Rows.Add(detail.samAccountName, detail.displayName, detail.dcName, detail.siteName, detail.lockoutTime.Value.ToLocalTime());
            Tracer.LogExit(table.Rows.Count);
            return table;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GettingAccountUnlockHistoryTable(string domainName, DateTime from, DateTime to)
        {
            Tracer.LogEntrace(domainName, from, to);
            DataTable table = NewTable(true);
            foreach (LockoutUserDetail detail in GetLockouts(domainName, from, to).Where(item => item.unlockTime.HasValue))
                table.Rows.Add(detail.samAccountName, detail.displayName, detail.dcName, detail.siteName, detail.lockoutTime.Value.ToLocalTime(),
                    detail.unlockTime.Value.ToLocalTime(), detail.unlockType);
            Tracer.LogExit(table.Rows.Count);
            return table;
        }

        /// <summary>The domain's lockouts in the range, newest first.</summary>
        private static IEnumerable<LockoutUserDetail> GetLockouts(string domainName, DateTime from, DateTime to)
        {
            return AccountLockoutDBUtilities.GetLockoutUserDetailAsList(domainName, from, to).OrderByDescending(item => item.lockoutTime);
        }

        private static DataTable NewTable(bool withUnlock)
        {
            DataTable table = new DataTable();
            table.Columns.Add(CommonVariableConstants.tableCol_UserName);
            table.Columns.Add("Display Name");
            table.Columns.Add(CommonVariableConstants.tableCol_DCName);
            table.Columns.Add("Site Name");
            table.Columns.Add(CommonVariableConstants.tableCol_LockoutTime, typeof(DateTime));
            if (withUnlock)
            {
                table.Columns.Add(CommonVariableConstants.tableCol_UnlockedTime, typeof(DateTime));
                table.Columns.Add(CommonVariableConstants.tableCol_UnlockedType);
            }
            return table;
        }
    }
}
