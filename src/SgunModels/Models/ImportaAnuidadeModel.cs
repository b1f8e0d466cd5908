/*
 * Annuity import models, parallel to the CNAB ones: a row with a Total summed from its JSON
 * details, and the item shape holding ValorLiquido. The last two classes declare no members.
 */
namespace SgunModels.Models
{
    using System;

    public class ImportaAnuidadeModel
    {
        public Guid Id { get; set; }
        public string Arquivo { get; set; }
        public DateTime DataCadastro { get; set; }
        public decimal Total { get; set; }
        public int Status { get; set; }
        public string DetalhesErros { get; set; }
        public string DetalhesSucessos { get; set; }
    }

    public class ImportaAnuidadeSucessoModel
    {
        public decimal ValorLiquido { get; set; }
    }

    public class ListModelWithFilter<T>
    {
    }

    public class UsuarioFiltroModel
    {
    }
}
