/*
 * Reads CNAB rows through a context that the caller supplies and keeps. The repository never
 * disposes it, so each call works only while that context is alive.
 */
namespace Data.Repository
{
    using Data.Context;
    using Data.Entities.Financeiro;
    using System.Collections.Generic;
    using System.Linq;

    public class CnabRepository
    {
        private readonly SgunContext context;

        public CnabRepository(SgunContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Every stored CNAB file, read into memory.
        /// </summary>
        public List<Cnab> GetAll()
        {
            return context.cnab.ToList();
        }
    }
}
