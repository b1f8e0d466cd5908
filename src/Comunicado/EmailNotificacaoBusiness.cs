namespace WebServiceBusiness.Comunicado
{
    using Data.Context;
    using Data.Entities;
    using SgunModels.Models.Retorno;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class EmailNotificacaoBusiness
    {
        /// <summary>
        /// The stored notification e-mails that the filter accepts, one entry a group of key, each
        /// holding its e-mails under DadosRetorno. The filter is a delegate, so it runs in memory:
        /// LINQ to Entities can't translate string.Equals with a StringComparison.
        /// </summary>
        public List<EmailModel> GetEmails(Func<EmailNotificacao, bool> filter, Func<EmailNotificacao, string> key)
        {
            using (var repo = new SgunContext())
            {
                return repo.emailNotificacao
                    .Where(filter)
                    .GroupBy(key)
                    .Select(grupo => new EmailModel
                    {
                        Descricao = grupo.Key,
                        DadosRetorno = grupo.Select(x => new EmailModel { Descricao = x.Descricao, Email = x.Email }).ToList(),
                    })
                    .ToList();
            }
        }
    }
}
