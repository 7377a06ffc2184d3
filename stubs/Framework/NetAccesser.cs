// Stand-in for the outside framework's namespace Ixtarix.RCP.NET: the client side of the calls
// to the ERP application server, sent over .NET Remoting to the object at the FacadeURL.
using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace Ixtarix.RCP.NET
{
    public enum emLinkType { TCP }

    /// <summary>The remote object that the application server publishes at the FacadeURL.</summary>
    public interface IFacadeHost
    {
        object DoPostBack(string facade, string userGuid, string method, object[] args);
    }

    public class NetAccesser
    {
        private static readonly object channelLock = new object();
        private readonly string facadeURL;

        public NetAccesser(string facadeURL, emLinkType linkType)
        {
            this.facadeURL = facadeURL;
        }

        public bool HasError { get; private set; }

        public Exception Error { get; private set; }

        /// <summary>
        /// Calls method on the facade under the user. A failure sets HasError and Error and
        /// returns null; each call starts clean.
        /// </summary>
        public object DoPostBack(string facade, string userGuid, string method, params object[] args)
        {
            HasError = false;
            Error = null;
            try
            {
                lock (channelLock)
                {
                    if (ChannelServices.GetChannel("tcp") == null)
                        ChannelServices.RegisterChannel(new TcpClientChannel(), false);
                }
                IFacadeHost host = (IFacadeHost)Activator.GetObject(typeof(IFacadeHost), facadeURL);
                return host.DoPostBack(facade, userGuid, method, args);
            }
            catch (Exception exp)
            {
                HasError = true;
                Error = exp;
                return null;
            }
        }
    }
}
