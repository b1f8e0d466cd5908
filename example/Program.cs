// Plays the web service's part: stores a few rows, then calls each job and prints what it returns.
using Data.Context;
using Data.Entities;
using Data.Entities.Anuidade;
using Data.Entities.Evento;
using Data.Entities.Financeiro;
using Newtonsoft.Json;
using SgunModels.Models;
using System;
using System.IO;
using WebServiceBusiness;

// Each run points the context at a new file in the temp folder, named by a fresh Guid, so no rows
// survive from an earlier run. This must happen before the first SgunContext is built, because its
// constructor reads this static. SchemaInitializer then gives the empty file its tables.
SgunContext.ArquivoBancoDados = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
// These Guids tie the stored rows to the later calls: the charge by its Id, and the two
// beneficiaries by IdCliente.
Guid cobranca = Guid.NewGuid(), clienteA = Guid.NewGuid(), clienteB = Guid.NewGuid();
using (var context = new SgunContext())
{
    // The charge starts at status 1 with ValorBruto 100, so the FinalizaCobranca call below, which
    // sends status 2 and other values, shows what it overwrites.
    context.cobranca.Add(new Cobranca { Id = cobranca, DataVencimento = DateTime.Today, DescricaoCobranca = "Anuidade", ValorBruto = 100m, StatusCobranca = 1 });
    // The tokens "EVT-1" and "evt-1" differ only by case and belong to two clients, so the lookup
    // with "Evt-1" below shows how case is treated.
    context.beneficiariosEvento.Add(new BeneficiariosEvento { Id = Guid.NewGuid(), IdCliente = clienteA, Token = "EVT-1", Nome = "Ana" });
    context.beneficiariosEvento.Add(new BeneficiariosEvento { Id = Guid.NewGuid(), IdCliente = clienteB, Token = "evt-1", Nome = "Bia" });
    context.beneficiariosBoletoEvento.Add(new BeneficiariosBoletoEvento { Id = Guid.NewGuid(), Nome = "Ana", StatusAtivo = true });
    context.beneficiariosCartaoEvento.Add(new BeneficiariosCartaoEvento { Id = Guid.NewGuid(), Nome = "Caio", StatusAtivo = true });
    // Descricao holds the name of a TipoNotificacao member, the same string CodigoEnum returns.
    context.emailNotificacao.Add(new EmailNotificacao { Id = Guid.NewGuid(), Descricao = "InformaEmissaoBoletoBeneficiarioEvento", Email = "a@x.test" });
    context.emailNotificacao.Add(new EmailNotificacao { Id = Guid.NewGuid(), Descricao = "InformaVendaPorMaquinaBeneficiarioEvento", Email = "c@x.test" });
    // The details are JSON arrays of items with ValorLiquido. The tests expect Total to add both
    // lists, which here gives 100.00 + 30.00 = 130.00.
    context.cnab.Add(new Cnab { Id = Guid.NewGuid(), Arquivo = "REM001.txt", DetalhesSucessos = "[{\"ValorLiquido\":100.00}]", DetalhesErros = "[{\"ValorLiquido\":30.00}]", DataCadastro = DateTime.Today });
    // An empty error list adds nothing, so the expected Total is 50.00.
    context.importaAnuidade.Add(new ImportaAnuidade { Id = Guid.NewGuid(), Arquivo = "ANU001.csv", DetalhesSucessos = "[{\"ValorLiquido\":50.00}]", DetalhesErros = "[]", DataCadastro = DateTime.Today });
    // A single SaveChanges writes every row before any job is called.
    context.SaveChanges();
}

var business = new SgunServiceBusiness();
// Json.NET prints lists as JSON arrays and a null result as null.
void Print(string job, object result) => Console.WriteLine(job + ": " + JsonConvert.SerializeObject(result));

// The model carries the stored charge's Id. The tests expect the incoming fields to be saved and
// DataAtualizacao to be stamped.
business.FinalizaCobranca(new CobrancaModel { Id = cobranca, DataPagamento = DateTime.Today, DataVencimento = DateTime.Today, DescricaoCobranca = "Paga", ValorBruto = 100m, ValorLiquido = 90m, ValorDesconto = 10m, StatusCobranca = 2 });
// A new context has nothing cached, so Find reads the row back from the file.
using (var context = new SgunContext())
{
    Print("FinalizaCobranca", context.cobranca.Find(cobranca));
}
Print("BuscaBeneficiariosEventoModel", business.BuscaBeneficiariosEventoModel(clienteA));
Print("BuscaBeneficiariosEventoModelPorTokenDoEvento(\"Evt-1\")", business.BuscaBeneficiariosEventoModelPorTokenDoEvento("Evt-1"));
// The tests expect an empty list for a null token.
Print("BuscaBeneficiariosEventoModelPorTokenDoEvento(null)", business.BuscaBeneficiariosEventoModelPorTokenDoEvento(null));
Print("BuscaBeneficiariosBoletoEventoModel", business.BuscaBeneficiariosBoletoEventoModel());
Print("BuscaBeneficiariosCartaoEventoModel", business.BuscaBeneficiariosCartaoEventoModel());
Print("BuscaRemessasCnab", business.BuscaRemessasCnab());
Print("BuscaImportacoesAnuidade", business.BuscaImportacoesAnuidade());
