/*
 * Reads every annual-fee import batch from the database and turns each into a model for callers.
 * The Total it reports is built by parsing the stored JSON success and error details. Any failure
 * makes the list call return null.
 */
using Data.Entities.Anuidade;
using Newtonsoft.Json;
using SgunModels.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace WebServiceBusiness
{
    public partial class SgunServiceBusiness
    {
        /// <summary>
        /// Lists annual-fee import batches, mapped by ImportaAnuidadeMapper. Returns null, not an
        /// empty list, if anything fails.
        /// </summary>
        public List<SgunModels.Models.ImportaAnuidadeModel> BuscaImportacoesAnuidade()
        {
            try
            {
                using (var context = new Data.Context.SgunContext())
                {
                    // The rows are loaded with ToList before Select, so the mapping and its JSON
                    // parsing run in memory on loaded entities. The context is disposed once the
                    // list is built.
                    return context.importaAnuidade
                            .ToList()
                            .Select(new ImportaAnuidadeMapper().ToImportaAnuidadeModel)
                            .ToList();
                }
            }
            catch (Exception)
            {
                // Any exception, including a JSON parse error on a single row, discards the whole
                // result.
                return null;
            }
        }

        [Serializable]
        private sealed partial class ImportaAnuidadeMapper
        {
            internal SgunModels.Models.ImportaAnuidadeModel ToImportaAnuidadeModel(ImportaAnuidade x)
            {
                // Total sums ValorLiquido over both detail lists, each parsed as success models.
                // For example, successes of 100 and 50 plus an error of 30 give a Total of 180.
                return new SgunModels.Models.ImportaAnuidadeModel()
                {
                    Id = x.Id,
                    Arquivo = x.Arquivo,
                    DataCadastro = x.DataCadastro,
                    Total = JsonConvert.DeserializeObject<List<ImportaAnuidadeSucessoModel>>(x.DetalhesSucessos).Sum(c => c.ValorLiquido) + JsonConvert.DeserializeObject<List<ImportaAnuidadeSucessoModel>>(x.DetalhesErros).Sum(c => c.ValorLiquido),
                    Status = x.Status,
                    DetalhesErros = x.DetalhesErros,
                    DetalhesSucessos = x.DetalhesSucessos
                };
            }
            internal decimal GetValorLiquidoSucesso(ImportaAnuidadeSucessoModel c)
            {
                return c.ValorLiquido;
            }
            internal decimal GetValorLiquidoErro(ImportaAnuidadeSucessoModel c)
            {
                return c.ValorLiquido;
            }
        }
        private sealed partial class UsuarioFiltroClosure
        {
            public ListModelWithFilter<UsuarioFiltroModel> model;
        }
    }
}
