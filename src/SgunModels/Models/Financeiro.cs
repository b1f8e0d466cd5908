/*
 * CNAB models. CnabModel adds a Total computed from the JSON details, and CnabSucessoModel is the
 * shape of one detail item, read for its ValorLiquido.
 */
namespace SgunModels.Models.Financeiro
{
    using System;

    public class CnabModel
    {
        public Guid Id { get; set; }
        public string Arquivo { get; set; }
        public decimal Total { get; set; }
        public DateTime DataCadastro { get; set; }
        public int Status { get; set; }
        public string DetalhesErros { get; set; }
        public string DetalhesSucessos { get; set; }
    }

    public class CnabSucessoModel
    {
        public decimal ValorLiquido { get; set; }
    }
}
