CREATE TABLE IF NOT EXISTS Cobranca (Id uniqueidentifier PRIMARY KEY, StatusCobranca int NOT NULL, DataPagamento datetime, DataCancelamento datetime, DataVencimento datetime NOT NULL, DataCredito datetime, DescricaoCobranca text, ValorBruto decimal NOT NULL, ValorLiquido decimal NOT NULL, ValorDesconto decimal NOT NULL, CodigoIdentificadorCupomDesconto text, DataAtualizacao datetime, DescontoPorPagamentoAntecipado decimal NOT NULL);
CREATE TABLE IF NOT EXISTS BeneficiariosEvento (Id uniqueidentifier PRIMARY KEY, IdCliente uniqueidentifier NOT NULL, Token text, Nome text);
CREATE TABLE IF NOT EXISTS BeneficiariosBoletoEvento (Id uniqueidentifier PRIMARY KEY, Nome text, StatusAtivo bit NOT NULL);
CREATE TABLE IF NOT EXISTS BeneficiariosCartaoEvento (Id uniqueidentifier PRIMARY KEY, Nome text, StatusAtivo bit NOT NULL);
CREATE TABLE IF NOT EXISTS EmailNotificacao (Id uniqueidentifier PRIMARY KEY, Descricao text, Email text);
CREATE TABLE IF NOT EXISTS Cnab (Id uniqueidentifier PRIMARY KEY, Arquivo text, DetalhesSucessos text, DetalhesErros text, DataCadastro datetime NOT NULL, Status int NOT NULL);
CREATE TABLE IF NOT EXISTS ImportaAnuidade (Id uniqueidentifier PRIMARY KEY, Arquivo text, DetalhesSucessos text, DetalhesErros text, DataCadastro datetime NOT NULL, Status int NOT NULL);
