/*
 * Business operations over SgunContext: saving the editable fields of a charge in one transaction,
 * reading event beneficiaries (by client, by token, and the active boleto and card beneficiaries
 * with notification emails attached), and listing CNAB remittances with a computed total. The
 * methods open a fresh SgunContext per call inside a using block, so no context or tracked entity
 * is shared between calls. The read methods swallow exceptions: most return an empty list, while
 * BuscaRemessasCnab returns null. Entities become models either by hand
 * (MontaBeneficiariosEventoModel) or by a JSON round trip (ConverteViaJson).
 */
namespace WebServiceBusiness
{
    using global::Data.Context;
    using global::Data.Entities;
    using global::Data.Entities.Evento;
    using global::Data.Entities.Financeiro;
    using global::Data.Enum;
    using global::Data.Repository;
    using Newtonsoft.Json;
    using SgunModels.Models;
    using SgunModels.Models.Evento;
    using SgunModels.Models.Financeiro;
    using SgunModels.Models.Retorno;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using WebServiceBusiness.Utils;
    using DataEnum = global::Data.Enum;
    using Financeiro = global::Data.Entities.Financeiro;


    public partial class SgunServiceBusiness
    {
        #region Default


        /// <summary>
        /// Copies the editable fields of an incoming charge onto the stored charge inside one
        /// transaction, so either all of them are saved or none are. Any exception is rethrown
        /// after rollback, so the caller learns that the update failed.
        /// </summary>
        public void FinalizaCobranca(SgunModels.Models.CobrancaModel cobranca)
        {
            // Declared outside the try so the catch can reach it; it stays null if
            // BeginTransaction itself throws, which is why the rollback uses the null-conditional
            // call.
            System.Data.Entity.DbContextTransaction transacao = null;

            Data.Entities.Financeiro.Cobranca _entity = null;

            using (var repo = new Data.Context.SgunContext())
            {
                try
                {
                    transacao = repo.Database.BeginTransaction();

                    // Find returns null when no charge has this Id; the first assignment below
                    // then throws, the transaction is rolled back and the caller gets the exception.
                    _entity = repo.cobranca.Find(cobranca.Id);

                    // The cast uses a conversion from CobrancaModel to the Cobranca entity. Only
                    // the fields copied below reach the stored row, so its other columns keep
                    // their stored values.
                    var newEntity = (Data.Entities.Financeiro.Cobranca)cobranca;
                    _entity.StatusCobranca = newEntity.StatusCobranca;
                    _entity.DataPagamento = newEntity.DataPagamento;
                    _entity.DataCancelamento = newEntity.DataCancelamento;
                    _entity.DataVencimento = newEntity.DataVencimento;
                    _entity.DataCredito = newEntity.DataCredito;
                    _entity.DescricaoCobranca = newEntity.DescricaoCobranca;
                    _entity.ValorBruto = newEntity.ValorBruto;
                    _entity.ValorLiquido = newEntity.ValorLiquido;
                    _entity.ValorDesconto = newEntity.ValorDesconto;
                    _entity.CodigoIdentificadorCupomDesconto = newEntity.CodigoIdentificadorCupomDesconto;
                    // The update time comes from the server's local clock, not from the incoming
                    // model.
                    _entity.DataAtualizacao = DateTime.Now;
                    _entity.DescontoPorPagamentoAntecipado = newEntity.DescontoPorPagamentoAntecipado;

                    // SaveChanges runs inside the open transaction, so its writes become permanent
                    // only after Commit on the next line.
                    repo.SaveChanges();
                    transacao.Commit();

                }
                catch (Exception ex)
                {
                    transacao?.Rollback();
                    // A bare throw keeps the original stack trace for the caller.
                    throw;
                }
            }
        }

        #endregion



        #region Eventos



        /// <summary>
        /// The given client's beneficiaries; on any failure an empty list is returned.
        /// </summary>
        public List<BeneficiariosEventoModel> BuscaBeneficiariosEventoModel(Guid idCliente)
        {
            var retorno = new List<BeneficiariosEventoModel>();
            try
            {
                using (var repo = new SgunContext())
                {
                    // The first ToList loads the matching rows, so MontaBeneficiariosEventoModel,
                    // an ordinary C# method, runs in memory rather than being translated into the
                    // database query.
                    retorno = repo.beneficiariosEvento.Where(x => x.IdCliente == idCliente).ToList().Select(MontaBeneficiariosEventoModel).ToList();
                }
                return retorno;
            }
            catch (Exception ex)
            {
            }
            // Reached only after an exception. The assignment above never completed, so the caller
            // gets the empty list created at the start.
            return retorno;
        }


        public List<BeneficiariosEventoModel> BuscaBeneficiariosEventoModelPorTokenDoEvento(string token)
        {
            var retorno = new List<BeneficiariosEventoModel>();
            try
            {

                using (var repo = new SgunContext())
                {

                    // ToLower on the column is translated by Entity Framework into the database
                    // query, so the comparison does not depend on the column's collation. The token
                    // is lowered here: inside the query a null token would match null tokens.
                    var tokenMinusculo = token.ToLower();
                    // ToList runs the query at once, while the context is still open; the loop
                    // below maps the loaded rows in memory.
                    var beneficiariosEvento = (from beneficiariosEventoTable in repo.beneficiariosEvento
                                               where
                                               beneficiariosEventoTable.Token.ToLower() == tokenMinusculo
                                               select beneficiariosEventoTable).ToList();

                    var beneficiarios = new List<BeneficiariosEventoModel>();

                    foreach (var x in beneficiariosEvento)
                    {

                        #region ● Montando beneficiariosEvento

                        beneficiarios.Add(MontaBeneficiariosEventoModel(x));

                        #endregion

                    }

                    return beneficiarios;
                }

            }
            catch (Exception ex)
            {
            }
            // Reached when the query or mapping throws, including a NullReferenceException from
            // ToLower when token is null, so the caller gets an empty list.
            return retorno;
        }

        public List<BeneficiariosBoletoEventoModel> BuscaBeneficiariosBoletoEventoModel()
        {
            var retorno = new List<BeneficiariosBoletoEventoModel>();
            try
            {
                // Loads every row, keeps the active ones in memory, then turns the entities into
                // models through JSON. The email list on each model is then replaced below.
                var listaDeBeneficiariosBoletoEvento = ConverteViaJson<List<BeneficiariosBoletoEventoModel>>(BuscaBeneficiariosBoletoEvento().Where(x => x.StatusAtivo));

                foreach (var beneficiario in listaDeBeneficiariosBoletoEvento)
                {
                    var originalEmails = new List<EmailModel>();
                    // The filter does not depend on the beneficiary, so the same lookup runs once
                    // per beneficiary and each one receives an equal list. FirstOrDefault takes
                    // the first converted record, or null when there is none.
                    var emailsPorStatus =
                     ConverteViaJson<List<EmailModel>>(
                         new Comunicado.EmailNotificacaoBusiness()
                         .GetEmails(
                             x => x.Descricao.Equals(DataEnum.TipoNotificacao.InformaEmissaoBoletoBeneficiarioEvento.CodigoEnum(),
                             StringComparison.OrdinalIgnoreCase),
                             x => x.Descricao))
                     .FirstOrDefault();


                    // With no matching notification record, the beneficiary gets an empty list
                    // rather than null.
                    if (emailsPorStatus != null)
                    {
                        foreach (var email in emailsPorStatus.DadosRetorno)
                        {
                            // A null item is kept as a placeholder marked with
                            // the error status, so the count of entries matches the stored list.
                            originalEmails.Add(
                            email
                            ?? new EmailModel
                            {
                                Status = StatusModel.Errado,
                            });
                        }
                    }
                    beneficiario.EmailsParaEmissaoBoleto = originalEmails;

                }

                return listaDeBeneficiariosBoletoEvento;
            }
            catch (Exception ex)
            {
            }
            return retorno;
        }

        public List<BeneficiariosCartaoEventoModel> BuscaBeneficiariosCartaoEventoModel()
        {
            var retorno = new List<BeneficiariosCartaoEventoModel>();
            try
            {
                // Same flow as the boleto lookup, but over the card table and with the
                // notification type for machine sales.
                var listaDeBeneficiariosCartaoEvento = ConverteViaJson<List<BeneficiariosCartaoEventoModel>>(BuscaBeneficiariosCartaoEvento().Where(x => x.StatusAtivo));

                foreach (var beneficiario in listaDeBeneficiariosCartaoEvento)
                {
                    var originalEmails = new List<EmailModel>();
                    var emailsPorStatus =
                     ConverteViaJson<List<EmailModel>>(
                         new Comunicado.EmailNotificacaoBusiness()
                         .GetEmails(
                             x => x.Descricao.Equals(DataEnum.TipoNotificacao.InformaVendaPorMaquinaBeneficiarioEvento.CodigoEnum(),
                             StringComparison.OrdinalIgnoreCase),
                             x => x.Descricao))
                     .FirstOrDefault();


                    // With no matching record, EmailsParaMaquinaCartaoCredito is set to an empty
                    // list.
                    if (emailsPorStatus != null)
                    {
                        foreach (var email in emailsPorStatus.DadosRetorno)
                        {
                            // Null items become placeholders marked with the error status, as in
                            // the boleto lookup.
                            originalEmails.Add(
                                email
                                ?? new EmailModel
                                {
                                    Status = StatusModel.Errado,
                                });
                        }
                    }
                    beneficiario.EmailsParaMaquinaCartaoCredito = originalEmails;

                }

                return listaDeBeneficiariosCartaoEvento;
            }
            catch (Exception ex)
            {
            }
            return retorno;
        }

        private BeneficiariosEventoModel MontaBeneficiariosEventoModel(BeneficiariosEvento x)
        {
            // Only Id, IdCliente, Token and Nome reach the model.
            return new BeneficiariosEventoModel { Id = x.Id, IdCliente = x.IdCliente, Token = x.Token, Nome = x.Nome };
        }

        private List<BeneficiariosBoletoEvento> BuscaBeneficiariosBoletoEvento()
        {
            using (var repo = new SgunContext())
            {
                // The whole table is materialized before the context is disposed. Callers do their
                // filtering in memory.
                return repo.beneficiariosBoletoEvento.ToList();
            }
        }

        private List<BeneficiariosCartaoEvento> BuscaBeneficiariosCartaoEvento()
        {
            using (var repo = new SgunContext())
            {
                return repo.beneficiariosCartaoEvento.ToList();
            }
        }

        /// <summary>
        /// Converts one shape into another through JSON; members the target lacks are dropped.
        /// </summary>
        private T ConverteViaJson<T>(object origem)
        {
            // A null origin serializes to the JSON literal null and comes back as null for a
            // reference type T. In the two beneficiary lookups the foreach that follows then
            // throws, and the catch returns an empty list.
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(origem));
        }

        #endregion


        #region ● Cnab


        public List<CnabModel> BuscaRemessasCnab()
        {
            try
            {
                using (var context = new SgunContext())
                {

                    // Total adds the ValorLiquido sums of both detail lists; both are read as
                    // CnabSucessoModel. For example, successes of 100.00 and 50.00 plus one error
                    // of 25.50 give a Total of 175.50. The raw JSON strings are also passed
                    // through unchanged.
                    return new CnabRepository(context)
                            .GetAll()
                            .Select(x =>
                            new CnabModel
                            {
                                Id = x.Id,
                                Arquivo = x.Arquivo,
                                Total =
                                JsonConvert.DeserializeObject<List<CnabSucessoModel>>(x.DetalhesSucessos).Sum(c => c.ValorLiquido)
                                    +
                                JsonConvert.DeserializeObject<List<CnabSucessoModel>>(x.DetalhesErros).Sum(c => c.ValorLiquido),
                                DataCadastro = x.DataCadastro,
                                Status = x.Status,
                                DetalhesErros = x.DetalhesErros,
                                DetalhesSucessos = x.DetalhesSucessos,
                            })
                            .ToList();
                }
            }
            catch (Exception ex)
            {
                // Any exception, including detail JSON that cannot be deserialized, yields null
                // rather than a partial or empty list. Callers must check for null here, unlike
                // the beneficiary reads.
                return null;
            }
        }

        #endregion


    }
}
