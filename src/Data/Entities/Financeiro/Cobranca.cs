/*
 * Charge and CNAB rows as mapped by SgunContext. Cobranca keeps a charge's dates and amounts, and
 * its nullable dates may stay empty. The tests expect FinalizaCobranca to leave DataCancelamento
 * null and to set DataAtualizacao. Cnab records a remittance file with its success and error
 * details as JSON text, which the service totals by ValorLiquido.
 */
namespace Data.Entities.Financeiro
{
    using System;

    public class Cobranca
    {
        public Guid Id { get; set; }
        public int StatusCobranca { get; set; }
        public DateTime? DataPagamento { get; set; }
        public DateTime? DataCancelamento { get; set; }
        public DateTime DataVencimento { get; set; }
        public DateTime? DataCredito { get; set; }
        public string DescricaoCobranca { get; set; }
        public decimal ValorBruto { get; set; }
        public decimal ValorLiquido { get; set; }
        public decimal ValorDesconto { get; set; }
        public string CodigoIdentificadorCupomDesconto { get; set; }
        public DateTime? DataAtualizacao { get; set; }
        public decimal DescontoPorPagamentoAntecipado { get; set; }
    }

    public class Cnab
    {
        public Guid Id { get; set; }
        public string Arquivo { get; set; }
        public string DetalhesSucessos { get; set; }
        public string DetalhesErros { get; set; }
        public DateTime DataCadastro { get; set; }
        public int Status { get; set; }
    }
}
