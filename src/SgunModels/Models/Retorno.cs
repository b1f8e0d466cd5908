/*
 * Return shape for grouped e-mails: an outer EmailModel holds the group key in Descricao and its
 * entries in DadosRetorno.
 */
namespace SgunModels.Models.Retorno
{
    using System.Collections.Generic;

    public enum StatusModel
    {
        Sucesso,
        Errado,
    }

    public class EmailModel
    {
        public StatusModel Status { get; set; }
        public List<EmailModel> DadosRetorno { get; set; }
        public string Descricao { get; set; }
        public string Email { get; set; }
    }
}
