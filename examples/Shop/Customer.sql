CREATE TABLE [Customer]
(
	[Id] int IDENTITY(1,1) NOT NULL,
	[Name] varchar(50) NOT NULL,
	[Born] datetime NULL,
	[Active] bit NOT NULL
)
