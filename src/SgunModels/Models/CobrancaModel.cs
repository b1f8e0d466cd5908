/*
 * Charge as received from the caller, with the same members as the Cobranca entity. The explicit
 * cast serializes the model to JSON and reads it back as a Cobranca, so members are matched by
 * name and a member present on only one side is dropped. The result is a new object that no
 * context tracks yet.
 */
namespace SgunModels.Models
{
    using Data.Entities.Financeiro;
    using Newtonsoft.Json;
    using System;

    public class CobrancaModel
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

        /// <summary>
        /// The same members under the same names, copied through JSON.
        /// </summary>
        public static explicit operator Cobranca(CobrancaModel model)
        {
            return JsonConvert.DeserializeObject<Cobranca>(JsonConvert.SerializeObject(model));
        }
    }
}
