/*
 * Notification kinds. Their member names are the Descricao values of stored e-mails.
 */
namespace Data.Enum
{
    public enum TipoNotificacao
    {
        InformaEmissaoBoletoBeneficiarioEvento,
        InformaVendaPorMaquinaBeneficiarioEvento,
    }
}
