// Part of the application server stand-in: the facades SysSet_OperationWarning (alert services),
// SysSet_OtherReportAnalyse (the report list) and SysSet_Right (user rights), on the Store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace AppServer
{
    public class OperationWarningFacade
    {
        private static readonly string[] ServiceTables = { "SMSServices", "SMSAlarmCondition", "SMSAccepter" };
        private readonly Store store;

        public OperationWarningFacade(Store store)
        {
            this.store = store;
        }

        public DataTable DsGetSubSystem(string filter)
        {
            return store.Data.Tables["SubSystem"].Copy();
        }

        public string GetSubSystemGuid(string name)
        {
            List<DataRow> rows = store.Find("SubSystem", "Name", name);
            return rows.Count == 0 ? string.Empty : (string)rows[0]["Guid"];
        }

        public DataTable DsGetServiceHead(string filter)
        {
            DataTable table = new DataTable("SMSServices");
            foreach (string column in new[] { "Guid", "服务代码", "服务名称", "发布信息", "信息类型", "是否启用" })
                table.Columns.Add(column);
            return table;
        }

        public DataTable DsGetService(string subSystemGuid)
        {
            DataTable table = DsGetServiceHead(string.Empty);
            foreach (DataRow row in store.Sorted(store.Find("SMSServices", "SubSystemGuid", subSystemGuid), "SortCode"))
                table.Rows.Add(row["Guid"], row["ServiceCode"], row["Name"], row["ComponentName"], row["ServiceType"],
                    Equals(row["IsStart"], 1) ? "是" : "否");
            table.AcceptChanges();
            return table;
        }

        public bool DeleteServices(Hashtable param)
        {
            foreach (string guid in (List<string>)param["SERVICELIST"])
            {
                foreach (DataRow row in store.Find("SMSServices", "Guid", guid)) row.Delete();
                foreach (DataRow row in store.Find("SMSAlarmCondition", "ServiceGuid", guid)) row.Delete();
                foreach (DataRow row in store.Find("SMSAccepter", "ServiceGuid", guid)) row.Delete();
            }
            store.Data.AcceptChanges();
            return true;
        }

        public bool StartService(string serviceGuid)
        {
            return SetStart(serviceGuid, 1);
        }

        public bool StopService(string serviceGuid)
        {
            return SetStart(serviceGuid, 0);
        }

        private bool SetStart(string serviceGuid, int isStart)
        {
            foreach (DataRow row in store.Find("SMSServices", "Guid", serviceGuid))
                row["IsStart"] = isStart;
            store.Data.AcceptChanges();
            return true;
        }

        public int MaxCode(string subSystemGuid)
        {
            int max = 0;
            foreach (DataRow row in store.Find("SMSServices", "SubSystemGuid", subSystemGuid))
                max = Math.Max(max, (int)row["SortCode"]);
            return max;
        }

        public DataSet DsGetDataBaseFromGuid(Hashtable param)
        {
            return ServiceSet((string)param["SERIVCEGUID"], null);
        }

        public DataSet DsGetDataBase(Hashtable param)
        {
            return ServiceSet((string)param["SERIVCEGUID"], (List<string>)param["PARAMNAME"]);
        }

        /// <summary>The service's rows of the three tables; conditions only of paramNames if given.</summary>
        private DataSet ServiceSet(string serviceGuid, List<string> paramNames)
        {
            DataSet ds = new DataSet();
            foreach (string name in ServiceTables)
            {
                DataTable table = store.Data.Tables[name].Clone();
                ds.Tables.Add(table);
                foreach (DataRow row in store.Find(name, name == "SMSServices" ? "Guid" : "ServiceGuid", serviceGuid))
                    if (name != "SMSAlarmCondition" || paramNames == null || paramNames.Contains((string)row["ParamName"]))
                        table.ImportRow(row);
            }
            ds.AcceptChanges();
            return ds;
        }

        public List<string> GetParamName(Hashtable param)
        {
            List<string> names = new List<string>();
            DataRow report = Report((string)param["REPORTTYPEGUID"], (string)param["ANALYSEREPORTCODE"]);
            if (report != null)
                foreach (DataRow row in store.Sorted(store.Find("ReportParam", "ReportGuid", report["Guid"]), "SortNo"))
                    names.Add((string)row["Name"]);
            return names;
        }

        public DataTable DsInfoContentHead(Hashtable param)
        {
            DataTable table = new DataTable("InfoContent");
            DataRow report = Report((string)param["REPORTTYPEGUID"], (string)param["ANALYSEREPORTCODE"]);
            if (report != null)
                foreach (DataRow row in store.Sorted(store.Find("ReportColumn", "ReportGuid", report["Guid"]), "SortNo"))
                    table.Columns.Add((string)row["Name"]).Caption = (string)row["Caption"];
            return table;
        }

        private DataRow Report(string reportTypeGuid, string code)
        {
            foreach (DataRow row in store.Find("Report", "Code", code))
                if (Equals(row["ReportTypeGuid"], reportTypeGuid))
                    return row;
            return null;
        }

        public string AnalyseReportName(string reportGuid)
        {
            List<DataRow> rows = store.Find("Report", "Guid", reportGuid);
            return rows.Count == 0 ? string.Empty : (string)rows[0]["Name"];
        }

        /// <summary>The code of the report given by REPORTGUID, or by REPORTTYPEGUID and ALAYSEREPORTNAME.</summary>
        public string AnalyseReportCode(Hashtable param)
        {
            List<DataRow> rows = param.ContainsKey("REPORTGUID")
                ? store.Find("Report", "Guid", param["REPORTGUID"])
                : store.Find("Report", "Name", param["ALAYSEREPORTNAME"]).FindAll(row => Equals(row["ReportTypeGuid"], param["REPORTTYPEGUID"]));
            return rows.Count == 0 ? string.Empty : (string)rows[0]["Code"];
        }

        public DataSet DsGetUserList(Hashtable param)
        {
            DataTable table = new DataTable("User");
            table.Columns.Add("GUID");
            table.Columns.Add("NAME");
            foreach (DataRow row in store.Data.Tables[Equals(param["INDEX"], 0) ? "User" : "UserGroup"].Rows)
                table.Rows.Add(row["Guid"], row["Name"]);
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            ds.AcceptChanges();
            return ds;
        }

        public bool HasSameServiceCode(Hashtable param)
        {
            foreach (DataRow row in store.Find("SMSServices", "SubSystemGuid", param["SUBSYSTEMGUID"]))
                if (Equals(row["ServiceCode"], param["SERVICECODE"]) && !Equals(row["Guid"], param["SERVICEGUID"]))
                    return true;
            return false;
        }

        /// <summary>Stores each added or modified row by its Guid, and removes each deleted one.</summary>
        public bool UpdateDataBase(Hashtable param)
        {
            DataSet ds = (DataSet)param["DSSERVICE"];
            foreach (string name in ServiceTables)
            {
                DataTable stored = store.Data.Tables[name];
                foreach (DataRow row in ds.Tables[name].Rows)
                {
                    if (row.RowState == DataRowState.Unchanged) continue;
                    object guid = row.RowState == DataRowState.Added ? row["Guid"] : row["Guid", DataRowVersion.Original];
                    foreach (DataRow old in store.Find(name, "Guid", guid.ToString())) old.Delete();
                    if (row.RowState == DataRowState.Deleted) continue;
                    DataRow copy = stored.NewRow();
                    foreach (DataColumn column in stored.Columns)
                        copy[column.ColumnName] = row[column.ColumnName];
                    stored.Rows.Add(copy);
                }
            }
            store.Data.AcceptChanges();
            return true;
        }
    }

    public class ReportAnalyseFacade
    {
        private readonly Store store;

        public ReportAnalyseFacade(Store store)
        {
            this.store = store;
        }

        /// <summary>The reports of the report type: Guid, 报表代码, 报表名称.</summary>
        public DataTable DsGetReport(string reportTypeGuid)
        {
            DataTable table = new DataTable("Report");
            foreach (string column in new[] { "Guid", "报表代码", "报表名称" })
                table.Columns.Add(column);
            foreach (DataRow row in store.Find("Report", "ReportTypeGuid", reportTypeGuid))
                table.Rows.Add(row["Guid"], row["Code"], row["Name"]);
            table.AcceptChanges();
            return table;
        }
    }

    public class RightFacade
    {
        private readonly Store store;

        public RightFacade(Store store)
        {
            this.store = store;
        }

        public bool GetRightValue(string userGuid, string rightModelGuid, string rightText)
        {
            foreach (DataRow row in store.Find("UserRight", "UserGuid", userGuid))
                if (Equals(row["RightModelGuid"], rightModelGuid) && Equals(row["RightText"], rightText))
                    return true;
            return false;
        }
    }
}
