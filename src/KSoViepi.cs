/*
 * Wraps a sessionful WCF service channel as a COM object, passing each call through and turning
 * WCF errors into COMException for COM callers. Set_Appserver must run first to create the
 * channel, and ProgramLogin should follow so that its payload is kept for reconnecting. The stored
 * endpoint values and login payload are shared state: InicializaServer reads them to rebuild the
 * channel and log in again when a communication failure or timeout hits one of the methods that
 * retry. Those methods repeat the call once on the new channel; the others only report the error.
 * Dispose closes or aborts the channel.
 */
#pragma warning disable 1591

namespace KSoViepiBD
{
    using System;


    /// <summary>
    /// Registered for COM under a fixed class GUID and ProgId. AutoDual also exposes the class's
    /// own public members through a generated dual class interface, so the order and signatures of
    /// its members are part of what early-bound clients see.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.GuidAttribute("FA39F253-BD35-4386-95F4-F60C3DED5074")]
    [System.Runtime.InteropServices.ProgIdAttribute("KSoViepiBD.KSoViepi")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class KSoViepi : KSoViepiBD.IKSoViepi, Midas.IAppServer, System.IDisposable
    {
        /// <summary>
        /// Fixed text added after the exception type name when a call fails by communication error
        /// or timeout and is not retried; it tells the user to log in again after a period of
        /// inactivity.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Channel proxy to the remote service; null until Set_Appserver runs, so a call made
        /// earlier throws NullReferenceException inside the try, and the general catch turns that
        /// into a COMException.
        /// </summary>
        private ServiceReference.IKSoViepiWCF com;
        /// <summary>
        /// Last login payload passed to ProgramLogin, replayed by InicializaServer on reconnect.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Out targets for the replayed login in InicializaServer; g_Txterror becomes the
        /// COMException message when that login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Endpoint arguments from the last Set_Appserver call, reused to build the same channel
        /// again when reconnecting.
        /// </summary>
        private string g_valueA;
        private string g_valueB;

        /// <summary>
        /// Builds no channel; Set_Appserver has to be called before any service method.
        /// </summary>
        public KSoViepi()
        {
        }

        /// <summary>
        /// Opens a new channel with the stored endpoint values, then replays the stored login.
        /// Set_Appserver and ProgramLogin must each have run once, or the replay uses null values.
        /// Only a login result of 1 counts as failure. A communication or timeout failure inside
        /// ProgramLogin returns 1, so it is reported here as a COMException.
        /// </summary>
        private void InicializaServer()
        {
            // A faulted WCF channel cannot be reused, so a new one is built; it opens a new
            // session, which is why the login has to be replayed next.
            this.Set_Appserver(g_valueA, g_valueB);
            // ProgramLogin stores the same payload in g_data_in again, so the saved login stays in
            // place across repeated reconnects.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }

        #region Appsever_Metodos_Standar

        /// <summary>
        /// Sends the delta to the service; on a communication failure or timeout it reconnects and
        /// sends the same delta once more.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object vOut;
            try
            {
                vOut = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is returned as DBNull.Value, which COM interop hands over as a
                // Null variant instead of an Empty one.
                return vOut == null ? System.DBNull.Value : vOut;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // FaultException derives from CommunicationException, so it has to be caught
                // first: an error reported by the service itself is passed on and not retried.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Reconnects and logs in again. The retried call sits outside the try, so a second
                // failure reaches the caller as the plain WCF exception, and a failed relogin
                // reaches it as the COMException from InicializaServer.
                InicializaServer();
                vOut = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return vOut == null ? System.DBNull.Value : vOut;
            }
            catch (System.TimeoutException)
            {
                // TimeoutException is not a CommunicationException, so timeouts need this separate
                // catch to take the same reconnect-and-retry path.
                InicializaServer();
                vOut = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return vOut == null ? System.DBNull.Value : vOut;
            }
            catch (Exception ex)
            {
                // Any other error keeps its type name, joined to the message with no separator.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Turns COM-style arguments into the array the service contract expects before calling it.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText is sent as an empty string.
            if (CommandText == null)
                CommandText = "";

            // A DBNull Params becomes an empty string, which the else branch below then wraps,
            // giving a one-element array that holds "".
            if (Params is System.DBNull)
                Params = "";

            object[] pv;

            // An array is passed as it is; any other value is wrapped, so Params = 5 is sent as {
            // 5 }.
            if (Params is object[])
            {
                pv = (object[])Params;
            }
            else
            {
                pv = new object[1];
                pv[0] = Params;
            }
            try
            {
                // pv is passed by ref, but whatever the service returns in it is not copied back
                // into Params.
                object records = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pv, ref OwnerData);
                // On success the caller gets Params reset to an empty string.
                Params = "";
                return records;
            }
            catch (System.ServiceModel.FaultException ex)
            {

                throw new System.Runtime.InteropServices.COMException(ex.Message);

            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Repeats the call once after reconnecting, with the same pv and CommandText.
                InicializaServer();
                object records = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pv, ref OwnerData);
                Params = "";
                return records;

            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                object records = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pv, ref OwnerData);
                Params = "";
                return records;

            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }



        }

        /// <summary>
        /// Only communication failures are retried here; a timeout is reported with the inactivity
        /// text instead.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] pv;
            // Data must be an object array unless it is DBNull, which is sent as a one-element
            // array holding an empty string.
            if (!(Data is System.DBNull))
            {
                pv = (object[])Data;
            }
            else
            {
                pv = new object[1];
                pv[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, pv);
            }
            catch (System.ServiceModel.FaultException ex)
            {

                throw new System.Runtime.InteropServices.COMException(ex.Message);

            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, pv);

            }
            catch (System.TimeoutException ex)
            {

                // The type name and the inactivity text are joined with no separator, so the
                // message is System.TimeoutException followed directly by Message.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + this.Message);

            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);

            }
        }

        /// <summary>
        /// Handles errors the same way as AS_DataRequest: a communication failure is retried after
        /// reconnecting, and a timeout is reported.
        /// </summary>
        public object AS_GetProviderNames()
        {

            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// OwnerData is passed by ref straight through, so changes made by the service reach the
        /// COM caller.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {

            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {

                throw new System.Runtime.InteropServices.COMException(ex.Message);

            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);

            }
            catch (System.TimeoutException ex)
            {

                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + this.Message);

            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);

            }
        }

        /// <summary>
        /// Row is forwarded without any normalising, unlike Data in AS_DataRequest; errors are
        /// handled as in AS_GetParams.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {

            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {

                throw new System.Runtime.InteropServices.COMException(ex.Message);

            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);

            }
            catch (System.TimeoutException ex)
            {

                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + this.Message);

            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);

            }
        }

        /// <summary>
        /// Never retries: a communication failure is reported with only its message, and a timeout
        /// with the inactivity text.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        #endregion
        #region Appsever_Metodos_Propios
        /// <summary>
        /// Saves the payload before the cast, so even a payload that fails the cast is what
        /// InicializaServer later replays. The return code comes from the service. On a
        /// communication failure or timeout, this returns 1 with the exception text in p_txtError
        /// and 0 in p_data_out, instead of throwing.
        /// </summary>
        public int ProgramLogin(

                object p_data_in, out object p_data_out, out string p_txtError)
        {

            try
            {
                g_data_in = p_data_in;
                object[] oout;
                // A payload that is not an object array throws InvalidCastException, which the
                // general catch reports as a COMException with the message only.
                int ret = com.ProgramLogin((object[])p_data_in, out oout, out p_txtError);
                p_data_out = oout;

                return ret;


            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Errors reported by the service are thrown, not turned into a return code.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (System.TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }

        }
        /// <summary>
        /// Unlike the AS_ methods, failures are never retried here; communication errors and
        /// timeouts both become a COMException built from the type name and the inactivity text.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] dataIn;
            // DBNull input is sent as a one-element array holding an empty string; any other input
            // must be an object array.
            if (!(pDataIN is System.DBNull))
            {
                dataIn = (object[])pDataIN;
            }
            else
            {
                dataIn = new object[1];
                dataIn[0] = "";
            }

            try
            {
                object[] oout;
                int ret = com.Generic(dataIn, out oout);
                // The typed array from the service is handed back as object, so COM receives it as
                // a variant array.
                pDataOUT = oout;

                return ret;
            }
            catch (System.ServiceModel.FaultException ex)
            {

                throw new System.Runtime.InteropServices.COMException(ex.Message);

            }
            catch (System.ServiceModel.CommunicationException ex)
            {

                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + this.Message);

            }
            catch (System.TimeoutException ex)
            {

                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + this.Message);

            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);

            }
        }
        /// <summary>
        /// Stores the endpoint values before building the channel, so a later reconnect targets the
        /// same endpoint. Each call aborts and replaces the channel, which drops any session and
        /// login held by the previous one.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;
            // Abort drops the old channel at once and does not throw when that channel is faulted,
            // as Close would.
            if (com != null)
                ((System.ServiceModel.IClientChannel)com).Abort();
            // Later casts to IClientChannel, here and in Dispose, depend on this Channel being a
            // WCF channel proxy.
            com = new KactusDiscovery.ServiceWrapper<ServiceReference.IKSoViepiWCF>(
                                valueA,
                                valueB
                                ).Channel;
        }

        private void OnChannelFaulted(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Returns the service's date and time. Failures are not retried, and the error messages
        /// put two spaces between the type name and the text.
        /// </summary>
        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns nothing; errors are handled as in BuscarFechaServidor, with no retry.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// The cast of pArrPrograma is inside the try, so an argument that is not an array is
        /// reported as a COMException naming InvalidCastException.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] oout;
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out oout);
                // pDataOUT is set only on success; every failure path throws.
                pDataOUT = oout;

            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's integer result as it is; casting and error handling match
        /// BuscarPathProgramaArreglo.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Same cast and error handling as GenerarRMT, with no result.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Of the methods outside the AS_ group, this is the only one that reconnects and retries;
        /// pStError comes from the service on every path that returns.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] oout;
                int ret = com.EjecutarSQL((object[])pDataIN, out oout, out pStError);
                pDataOUT = oout;

                return ret;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Replays the stored login first, so the retried SQL runs in a newly logged-in
                // session; the cast is done again because the first attempt's locals are out of
                // scope here.
                InicializaServer();
                object[] oout;
                int ret = com.EjecutarSQL((object[])pDataIN, out oout, out pStError);
                pDataOUT = oout;

                return ret;
            }
            catch (System.TimeoutException)
            {
                InicializaServer();
                object[] oout;
                int ret = com.EjecutarSQL((object[])pDataIN, out oout, out pStError);
                pDataOUT = oout;

                return ret;
            }
            catch (Exception ex)
            {
                // Also covers an InvalidCastException from a payload that is not an object array.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Close on a faulted WCF channel throws, so a faulted channel is aborted instead; if no
        /// channel was ever created there is nothing to release.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                System.ServiceModel.IClientChannel channel = (System.ServiceModel.IClientChannel)com;
                if (channel.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    // Close ends the session in an orderly way and can itself throw on a
                    // communication error.
                    channel.Close();
                }
            }
        }

    }
}
