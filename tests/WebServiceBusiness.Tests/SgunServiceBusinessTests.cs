/*
 * Runs SgunServiceBusiness against a real SQLite file and states the result expected from each
 * job. xUnit builds a new class instance for every test, so the constructor points SgunContext at
 * a fresh temp file, and each test starts from empty tables that the schema initializer creates.
 * Rows are written by Store with one context and read back by StoredCharge with another, so the
 * asserts see what reached the file rather than tracked objects. Tests that open the database use
 * DatabaseFact, which skips them off x64.
 */
using Data.Context;
using Data.Entities;
using Data.Entities.Anuidade;
using Data.Entities.Evento;
using Data.Entities.Financeiro;
using SgunModels.Models;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

namespace WebServiceBusiness.Tests
{
    /// <summary>
    /// A test that opens the database: skipped where System.Data.SQLite's native part can't load.
    /// </summary>
    public sealed class DatabaseFactAttribute : FactAttribute
    {
        public DatabaseFactAttribute()
        {
            // The check runs when the attribute is built, before the test body, so on other
            // architectures the test is reported as skipped instead of failing on a native load
            // error.
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
            {
                Skip = "System.Data.SQLite ships its native SQLite.Interop for x64 only";
            }
        }
    }

    public class SgunServiceBusinessTests
    {
        /// <summary>
        /// Created once for each test instance, like the database path.
        /// </summary>
        private readonly SgunServiceBusiness business = new SgunServiceBusiness();

        public SgunServiceBusinessTests()
        {
            // A new Guid name for each test keeps one test's rows from reaching another.
            SgunContext.ArquivoBancoDados = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        }

        /// <summary>
        /// Set(row.GetType()) picks the DbSet by each row's runtime type, so one call can mix
        /// entity kinds. All rows are written in one SaveChanges.
        /// </summary>
        private static void Store(params object[] rows)
        {
            using (var context = new SgunContext())
            {
                foreach (var row in rows)
                {
                    context.Set(row.GetType()).Add(row);
                }
                context.SaveChanges();
            }
        }

        private static Cobranca StoredCharge(Guid id)
        {
            using (var context = new SgunContext())
            {
                // Find returns null when no row has the id, and the asserts that read the result
                // would then throw.
                return context.cobranca.Find(id);
            }
        }

        [DatabaseFact]
        public void FinalizaCobrancaSavesTheIncomingFields()
        {
            var id = Guid.NewGuid();
            // Every field the model sends differs from the stored value, from the due date to
            // DescontoPorPagamentoAntecipado (0 against 3), so each assert proves that field was
            // written from the model.
            Store(new Cobranca { Id = id, DataVencimento = new DateTime(2026, 1, 10), DescricaoCobranca = "Anuidade", ValorBruto = 100m, ValorLiquido = 90m, ValorDesconto = 10m, CodigoIdentificadorCupomDesconto = "CUPOM", StatusCobranca = 1 });

            business.FinalizaCobranca(new CobrancaModel { Id = id, DataPagamento = new DateTime(2026, 1, 5), DataVencimento = new DateTime(2026, 2, 10), DescricaoCobranca = "Paga", ValorBruto = 120m, ValorLiquido = 110.5m, ValorDesconto = 9.5m, CodigoIdentificadorCupomDesconto = "OUTRO", StatusCobranca = 2, DescontoPorPagamentoAntecipado = 3m });

            var stored = StoredCharge(id);
            Assert.Equal(new DateTime(2026, 1, 5), stored.DataPagamento);
            Assert.Equal(new DateTime(2026, 2, 10), stored.DataVencimento);
            Assert.Equal(("Paga", "OUTRO", 2), (stored.DescricaoCobranca, stored.CodigoIdentificadorCupomDesconto, stored.StatusCobranca));
            Assert.Equal((120m, 110.5m, 9.5m, 3m), (stored.ValorBruto, stored.ValorLiquido, stored.ValorDesconto, stored.DescontoPorPagamentoAntecipado));
            // Neither side sets DataCancelamento, so this only shows the call doesn't fill it in.
            Assert.Null(stored.DataCancelamento);
            // DataAtualizacao is not sent, so the service is expected to stamp it with local time.
            // Both bounds are read after the call, which keeps a stamp made during the call inside
            // the range.
            Assert.InRange(stored.DataAtualizacao.Value, DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [DatabaseFact]
        public void FinalizaCobrancaOfAnUnknownIdThrowsAndChangesNothing()
        {
            var id = Guid.NewGuid();
            Store(new Cobranca { Id = id, DataVencimento = new DateTime(2026, 1, 10), StatusCobranca = 1 });

            // An id with no stored row must throw. ThrowsAny leaves the exception type open.
            Assert.ThrowsAny<Exception>(() => business.FinalizaCobranca(new CobrancaModel { Id = Guid.NewGuid(), StatusCobranca = 2 }));

            var stored = StoredCharge(id);
            // The existing row keeps status 1 and no DataAtualizacao, showing the failed call
            // wrote nothing.
            Assert.Equal(1, stored.StatusCobranca);
            Assert.Null(stored.DataAtualizacao);
        }

        [DatabaseFact]
        public void BeneficiariosEventoByClientAndByToken()
        {
            Guid clienteA = Guid.NewGuid(), clienteB = Guid.NewGuid();
            // Client A has two tokens. Client B has one token that differs from Ana's only by
            // case, and one row with no token.
            Store(new BeneficiariosEvento { Id = Guid.NewGuid(), IdCliente = clienteA, Token = "EVT-1", Nome = "Ana" },
                new BeneficiariosEvento { Id = Guid.NewGuid(), IdCliente = clienteA, Token = "evt-2", Nome = "Bia" },
                new BeneficiariosEvento { Id = Guid.NewGuid(), IdCliente = clienteB, Token = "Evt-1", Nome = "Caio" },
                new BeneficiariosEvento { Id = Guid.NewGuid(), IdCliente = clienteB, Nome = "Davi" });

            // Ordering before comparing makes the check independent of the order in which the
            // service returns rows.
            Assert.Equal(new[] { "Ana EVT-1", "Bia evt-2" }, business.BuscaBeneficiariosEventoModel(clienteA).Select(x => x.Nome + " " + x.Token).OrderBy(x => x));
            // A lookup by "evt-1" is expected to ignore case: it matches "EVT-1" and "Evt-1"
            // across both clients, but not "evt-2" or the row without a token. Ordinal order puts
            // "EVT-1" first, since 'V' sorts before 'v'.
            Assert.Equal(new[] { "EVT-1", "Evt-1" }, business.BuscaBeneficiariosEventoModelPorTokenDoEvento("evt-1").Select(x => x.Token).OrderBy(x => x, StringComparer.Ordinal));
            // A null token must give an empty list, neither null nor the row that has no token.
            Assert.Empty(business.BuscaBeneficiariosEventoModelPorTokenDoEvento(null));
        }

        [DatabaseFact]
        public void ActiveBeneficiariesWithTheirNotificationEmails()
        {
            // Bruno is inactive and must be left out. Two e-mails are filed under the boleto kind
            // and one under the card kind.
            Store(new BeneficiariosBoletoEvento { Id = Guid.NewGuid(), Nome = "Ana", StatusAtivo = true },
                new BeneficiariosBoletoEvento { Id = Guid.NewGuid(), Nome = "Bruno", StatusAtivo = false },
                new BeneficiariosCartaoEvento { Id = Guid.NewGuid(), Nome = "Caio", StatusAtivo = true },
                new EmailNotificacao { Id = Guid.NewGuid(), Descricao = "InformaEmissaoBoletoBeneficiarioEvento", Email = "a@x.test" },
                new EmailNotificacao { Id = Guid.NewGuid(), Descricao = "InformaEmissaoBoletoBeneficiarioEvento", Email = "b@x.test" },
                new EmailNotificacao { Id = Guid.NewGuid(), Descricao = "InformaVendaPorMaquinaBeneficiarioEvento", Email = "c@x.test" });

            var boleto = Assert.Single(business.BuscaBeneficiariosBoletoEventoModel());
            Assert.Equal("Ana", boleto.Nome);
            // The active boleto beneficiary is expected to carry every e-mail of the boleto kind,
            // while the card one gets only the card kind.
            Assert.Equal(new[] { "a@x.test", "b@x.test" }, boleto.EmailsParaEmissaoBoleto.Select(x => x.Email).OrderBy(x => x));
            var cartao = Assert.Single(business.BuscaBeneficiariosCartaoEventoModel());
            Assert.Equal("Caio", cartao.Nome);
            Assert.Equal("c@x.test", Assert.Single(cartao.EmailsParaMaquinaCartaoCredito).Email);
        }

        [DatabaseFact]
        public void BeneficiariesWithNoEmailStoredGetAnEmptyList()
        {
            Store(new BeneficiariosBoletoEvento { Id = Guid.NewGuid(), Nome = "Ana", StatusAtivo = true },
                new BeneficiariosCartaoEvento { Id = Guid.NewGuid(), Nome = "Caio", StatusAtivo = true });

            // With no EmailNotificacao rows, each list must be an empty list. A null list makes
            // Assert.Empty fail.
            Assert.Empty(Assert.Single(business.BuscaBeneficiariosBoletoEventoModel()).EmailsParaEmissaoBoleto);
            Assert.Empty(Assert.Single(business.BuscaBeneficiariosCartaoEventoModel()).EmailsParaMaquinaCartaoCredito);
        }

        [DatabaseFact]
        public void RemessasCnabAndImportacoesAnuidadeTotalSuccessesAndErrors()
        {
            // For REM001, successes of 100.00 + 50.00 and an error of 30.00 give 180.00. For
            // REM002, no successes and 12.50 in errors give 12.50. Total therefore adds both
            // lists.
            const string sucessos = "[{\"ValorLiquido\":100.00},{\"ValorLiquido\":50.00}]", erros = "[{\"ValorLiquido\":30.00}]", erro = "[{\"ValorLiquido\":12.50}]";
            // Both tables get the same names and details, so the two jobs are held to the same
            // expected totals.
            Store(new Cnab { Id = Guid.NewGuid(), Arquivo = "REM001.txt", DetalhesSucessos = sucessos, DetalhesErros = erros },
                new Cnab { Id = Guid.NewGuid(), Arquivo = "REM002.txt", DetalhesSucessos = "[]", DetalhesErros = erro },
                new ImportaAnuidade { Id = Guid.NewGuid(), Arquivo = "REM001.txt", DetalhesSucessos = sucessos, DetalhesErros = erros },
                new ImportaAnuidade { Id = Guid.NewGuid(), Arquivo = "REM002.txt", DetalhesSucessos = "[]", DetalhesErros = erro });

            // Ordering by Arquivo puts REM001 first, whatever order the service returns.
            var remessas = business.BuscaRemessasCnab().OrderBy(x => x.Arquivo).ToList();
            Assert.Equal(new[] { 180.00m, 12.50m }, remessas.Select(x => x.Total));
            // The details are expected to come back as the same text they were stored with.
            Assert.Equal(("REM001.txt", sucessos, erros), (remessas[0].Arquivo, remessas[0].DetalhesSucessos, remessas[0].DetalhesErros));
            Assert.Equal(new[] { 180.00m, 12.50m }, business.BuscaImportacoesAnuidade().OrderBy(x => x.Arquivo).Select(x => x.Total));
        }

        [DatabaseFact]
        public void RemessasCnabWithDetailsThatAreNotJsonGiveNull()
        {
            // The details hold a success list that Json.NET can't parse.
            Store(new Cnab { Id = Guid.NewGuid(), Arquivo = "REM003.txt", DetalhesSucessos = "not json", DetalhesErros = "[]" });

            // One unparsable row is expected to make the whole result null, rather than throwing
            // or skipping that row.
            Assert.Null(business.BuscaRemessasCnab());
        }
    }
}
