/*
 * Event beneficiary rows. The first is tied to a client and an event token. The boleto and card
 * rows are marked active or not by StatusAtivo.
 */
namespace Data.Entities.Evento
{
    using System;

    public class BeneficiariosEvento
    {
        public Guid Id { get; set; }
        public Guid IdCliente { get; set; }
        public string Token { get; set; }
        public string Nome { get; set; }
    }

    public class BeneficiariosBoletoEvento
    {
        public Guid Id { get; set; }
        public string Nome { get; set; }
        public bool StatusAtivo { get; set; }
    }

    public class BeneficiariosCartaoEvento
    {
        public Guid Id { get; set; }
        public string Nome { get; set; }
        public bool StatusAtivo { get; set; }
    }
}
