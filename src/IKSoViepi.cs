/*
 * Declares the COM-visible contract, under a fixed interface GUID, for the login, generic request,
 * server date, program path, company assignment and SQL calls that KSoViepi passes to the remote
 * service. Parameters typed object carry COM variants, and array payloads arrive in them as object
 * arrays.
 */
#pragma warning disable 1591

namespace KSoViepiBD
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.GuidAttribute("90B58455-73F9-4546-A4E2-080E1F772BC9")]
    public interface IKSoViepi
    {

        void Set_Appserver(string valueA, string valueB);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        int Generic(object pDataIN, out object pDataOUT);

        System.DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

    }
}
