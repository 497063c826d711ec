-- Datenbank BrivaTo: Tabellen und Sicht für die DataManager in 002_deZalmeZoDAL (T-SQL).
-- Spalten, die Passagier_DataManager.Insert auslässt, haben Vorgaben, damit das ORM jede
-- Zeile lesen kann.
SET ANSI_NULLS ON
GO
SET QUOTED_IDENTIFIER ON
GO
CREATE TABLE Fl_Fluege (
	Fl_FlugNr int NOT NULL PRIMARY KEY,
	FL_Abflugort nvarchar(50) NOT NULL,
	Fl_Zielort nvarchar(50) NOT NULL,
	Fl_Plaetze int NOT NULL,
	FL_FreiePlaetze int NOT NULL DEFAULT 0,
	Fl_NichtraucherFlug bit NOT NULL DEFAULT 1,
	FL_EingerichtetAm datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
	Fl_Datum datetime NOT NULL DEFAULT CURRENT_TIMESTAMP
)
GO
CREATE TABLE PE_Person (
	PE_PersonalausweisNr bigint NOT NULL PRIMARY KEY,
	PE_Vorname nvarchar(50) NULL,
	PE_Name nvarchar(50) NULL,
	PE_Land nvarchar(50) NULL
)
GO
CREATE TABLE PS_Passagier (
	PS_ID int IDENTITY(1,1) PRIMARY KEY,
	PS_PE_Personalausweisnummer bigint NOT NULL,
	PS_Kundenstatus tinyint NULL,
	PS_KundenstatusSeit datetime NULL
)
GO
CREATE TABLE GF_GebuchteFluege (
	GF_PS_ID int NOT NULL,
	GF_FL_FlugNr int NOT NULL,
	GF_Preis float NOT NULL DEFAULT 0,
	GF_Klasse nvarchar(1) NULL,
	GF_Buchungscode bigint NOT NULL DEFAULT 0,
	PRIMARY KEY (GF_PS_ID, GF_FL_FlugNr)
)
GO
CREATE VIEW AllePassagiere AS
	SELECT PS_ID, PS_PE_Personalausweisnummer, PS_Kundenstatus, PS_KundenstatusSeit,
		PE_PersonalausweisNr, PE_Vorname, PE_Name, PE_Land
	FROM PS_Passagier INNER JOIN PE_Person ON PS_PE_Personalausweisnummer = PE_PersonalausweisNr
GO
