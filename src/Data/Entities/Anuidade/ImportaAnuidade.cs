/*
 * Row for an imported annuity file: its name, its success and error details as JSON text, its
 * entry date and its status.
 */
namespace Data.Entities.Anuidade
{
    using System;

    public class ImportaAnuidade
    {
        public Guid Id { get; set; }
        public string Arquivo { get; set; }
        public string DetalhesSucessos { get; set; }
        public string DetalhesErros { get; set; }
        public DateTime DataCadastro { get; set; }
        public int Status { get; set; }
    }
}
