/*
 * Hosts the alert-nurses clients for the core. CreateClient builds a client from a core message
 * and subscribes to its data, info and error events. Each event becomes a message to the core that
 * carries the client's type and id. SetupClient decodes Base64 XML settings from a message into
 * the client, and OnDeleteClient disposes the client when it can.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using AlertNursesContract.Data;
using AlertNursesSetup.Setting;
using DRAREREX.Clients.Interface;
using MainNamespace.DrarerexClient;
using MainNamespace.GlobalSetting;
using DRAREREX.GUI;
using DRAREREX.Serialization;
using DRAREREX.Misc;

namespace MainNamespace
{
    public partial class AlertNursesMainForm : BaseMainForm
    {
        public AlertNursesMainForm()
        {
            InitializeComponent();
        }

        protected override int CoreObjectPort { get { return 2196; } }

        /// <summary>
        /// The client is named by the message's "name" parameter. On any failure the exception
        /// message is traced and null is returned.
        /// </summary>
        protected override IITVClient CreateClient(Msg msg)
        {
            try
            {
                AlertNursesDRAREREXClient localDrarerexClient = new AlertNursesDRAREREXClient(msg.SourceType, msg.SourceId, msg.GetParam("name"));

                //Attach events
                localDrarerexClient.OnError += new ContainingEventHandler<Exception>(localDrarerexClient_OnError);
                localDrarerexClient.OnInfo += new ContainingEventHandler<string>(localDrarerexClient_OnInfo);
                localDrarerexClient.OnData += new ContainingEventHandler<AlertNursesData>(localDrarerexClient_OnData);

                return localDrarerexClient;
            }
            catch (Exception e) { Trace.WriteLine(e.Message); } return null;
        }
        #region DrarerexClient events

        void localDrarerexClient_OnData(object sender, ContainingEventArgs<AlertNursesData> e)
        {
            if (e == null || e.Data == null) return;

            String xmlData = XmlStringSerializer<AlertNursesData>.ToXML(e.Data);

            String encodeData = StringEncoder.EncodeBase64(xmlData);

            if (!String.IsNullOrEmpty(encodeData))
            {
                // The data goes as Base64-encoded XML. The description is the Value of the entry
                // at index 2 of the data.
                localDrarerexClientSendToCore(sender as IITVClient, CoreDefine.DATA_ACTION, CoreDefine.DATA_PARAM, encodeData, e.Data[2].Value);

                WriteLine("  Xml data:" + Environment.NewLine + xmlData);
            }
        }

        void localDrarerexClient_OnInfo(object sender, ContainingEventArgs<string> e)
        {
            // The info text is sent both as the argument and as the description.
            localDrarerexClientSendToCore(sender as IITVClient, CoreDefine.INFO_ACTION, CoreDefine.INFO_PARAM, e.Data, e.Data);
        }

        void localDrarerexClient_OnError(object sender, ContainingEventArgs<Exception> e)
        {
            if (e == null || e.Data == null) return;

            localDrarerexClientSendToCore(sender as IITVClient, CoreDefine.ERROR_ACTION, CoreDefine.ERROR_PARAM, e.Data.Message, e.Data.Message);
        }

        /// <summary>
        /// Returns without sending when the sender is not an IITVClient or when action or param is
        /// empty. A null arg or description becomes an empty string, so every message carries both
        /// parameters.
        /// </summary>
        void localDrarerexClientSendToCore(IITVClient client, String action, String param, String arg, String description)
        {
            if (client == null || String.IsNullOrEmpty(action) || String.IsNullOrEmpty(param)) return;

            if (String.IsNullOrEmpty(arg))
                arg = String.Empty;

            if (String.IsNullOrEmpty(description))
                description = String.Empty;

            Msg msg = new Msg(client.Type, client.Id, action);

            msg.SetParam(param, arg);
            msg.SetParam(CoreDefine.DESCRIPTION_PARAM, description);

            SendMsgToCore(msg);
        }
        #endregion

        /// <summary>
        /// Only IAlertNurses clients are set up. If deserialization returns null, the client keeps
        /// its previous settings. On failure the log shows the decoded XML, which is empty if
        /// decoding itself failed.
        /// </summary>
        protected override void SetupClient(IITVClient client, Msg msg)
        {
            String xmlStringSetting = String.Empty;

            try
            {
                IAlertNurses alertNursesClient = client as IAlertNurses;

                if (alertNursesClient != null)
                {
                    xmlStringSetting = StringEncoder.DecodeBase64(msg.GetParam(AlertNursesDef.SETTING_PARAM_NAME));

                    ModuleSetting setting = new XmlStringSerializer<ModuleSetting>(xmlStringSetting).Deserialize();

                    if (setting != null)
                        alertNursesClient.Settings = setting;
                }
            }
            catch (Exception ex)
            {
                DRAREREX.Logger.Logger.Instance.WriteLine(String.Format("Error translate Setup message. [Exception: {1}]\r\n[{0}]", xmlStringSetting, ex.Message));
            }
        }

        protected override void OnDeleteClient(IITVClient client)
        {
            if (client is IDisposable) ((IDisposable)client).Dispose();
        }
    }
}
