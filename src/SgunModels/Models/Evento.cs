/*
 * Beneficiary models returned by the service. The boleto and card models add the e-mails for their
 * notification kind. The tests expect these lists to be empty, not null, when no e-mail is stored.
 */
namespace SgunModels.Models.Evento
{
    using SgunModels.Models.Retorno;
    using System;
    using System.Collections.Generic;

    public class BeneficiariosEventoModel
    {
        public Guid Id { get; set; }
        public Guid IdCliente { get; set; }
        public string Token { get; set; }
        public string Nome { get; set; }
    }

    public class BeneficiariosBoletoEventoModel
    {
        public Guid Id { get; set; }
        public string Nome { get; set; }
        public List<EmailModel> EmailsParaEmissaoBoleto { get; set; }
    }

    public class BeneficiariosCartaoEventoModel
    {
        public Guid Id { get; set; }
        public string Nome { get; set; }
        public List<EmailModel> EmailsParaMaquinaCartaoCredito { get; set; }
    }
}
