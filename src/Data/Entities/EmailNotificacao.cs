/*
 * Stored notification address, filed under a Descricao that names its notification type.
 */
namespace Data.Entities
{
    using System;

    public class EmailNotificacao
    {
        public Guid Id { get; set; }
        public string Descricao { get; set; }
        public string Email { get; set; }
    }
}
