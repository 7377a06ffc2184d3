// Part of the application server stand-in: the remote object at the FacadeURL, which hands each
// call to the facade of that name by the method's name.
using System;
using System.Collections.Generic;
using System.Reflection;
using Ixtarix.RCP.NET;

namespace AppServer
{
    public class FacadeHost : MarshalByRefObject, IFacadeHost
    {
        private readonly Store store;
        private readonly Dictionary<string, object> facades = new Dictionary<string, object>();

        public FacadeHost(Store store)
        {
            this.store = store;
            facades["SysSet_OperationWarning"] = new OperationWarningFacade(store);
            facades["SysSet_OtherReportAnalyse"] = new ReportAnalyseFacade(store);
            facades["SysSet_Right"] = new RightFacade(store);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public object DoPostBack(string facade, string userGuid, string method, object[] args)
        {
            object target;
            if (!facades.TryGetValue(facade, out target))
                throw new InvalidOperationException("没有此服务: " + facade);
            MethodInfo info = target.GetType().GetMethod(method);
            if (info == null)
                throw new MissingMethodException(facade, method);
            lock (store)
            {
                try
                {
                    return info.Invoke(target, args);
                }
                catch (TargetInvocationException exp)
                {
                    throw exp.InnerException;
                }
            }
        }
    }
}
