-- The database of the front end: its seven tables, with the column names as the code spells them, and
-- the first administrator (user name admin, no password yet: the first login asks for one).
CREATE TABLE tblUser (
	idUser int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	Username nvarchar(50) NOT NULL,
	Password nvarchar(50) NULL,
	FirstName nvarchar(50) NULL,
	LastName nvarchar(50) NULL,
	Alias nvarchar(50) NULL,
	eMail nvarchar(100) NULL,
	IsAdministrator bit NOT NULL DEFAULT 0,
	ViewAndModify bit NOT NULL DEFAULT 0,
	Tools bit NOT NULL DEFAULT 0,
	IsActive bit NOT NULL DEFAULT 0,
	ChangePassword bit NOT NULL DEFAULT 1,
	Language nvarchar(50) NULL,
	DateFormat nvarchar(20) NULL,
	GridFontSize nvarchar(10) NULL,
	GridRowCount int NULL,
	ReportGenTimeout int NULL,
	DisplayFieldsWASActivation nvarchar(1000) NULL,
	DisplayFieldsWASRequest nvarchar(1000) NULL,
	LastLogin datetime NULL,
	Created datetime NULL,
	CreatedBy nvarchar(50) NULL,
	Modified datetime NULL,
	ModifiedBy nvarchar(50) NULL
);

CREATE TABLE tblWASActivation (
	idWASActivation int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	Projectname nvarchar(100) NULL,
	ModuleID nvarchar(50) NULL,
	Keytype int NULL,
	Entrykey nvarchar(255) NULL,
	IsLocked bit NOT NULL DEFAULT 0,
	Tries int NULL DEFAULT 0,
	MaxTries int NULL,
	CheckLicenceDays int NULL,
	NextCheckLicence datetime NULL,
	ExternalGroup nvarchar(50) NULL,
	ExternalID nvarchar(50) NULL,
	Created datetime NULL,
	CreatedBy nvarchar(50) NULL,
	Modified datetime NULL,
	ModifiedBy nvarchar(50) NULL
);

CREATE TABLE tblWASRequest (
	idWASRequest int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	Projectname nvarchar(100) NULL,
	ModuleID nvarchar(50) NULL,
	Customername nvarchar(100) NULL,
	Hostname nvarchar(100) NULL,
	LicenceID nvarchar(50) NULL,
	TheKey nvarchar(1000) NULL,
	Requesttype int NULL,
	RequestTime datetime NULL,
	Result int NULL,
	eMail nvarchar(100) NULL,
	FileVersion int NULL,
	FileDate datetime NULL,
	LPVersion nvarchar(50) NULL,
	OEMname nvarchar(100) NULL,
	RunNo int NULL,
	IPAddress nvarchar(50) NULL,
	Ticket nvarchar(255) NULL
);

CREATE TABLE tblHistory (
	idHistory int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	idxWASRequest int NULL,
	idxWASActivation int NULL,
	Result int NULL,
	Active bit NULL,
	Try int NULL
);

CREATE TABLE tblAnswer (
	idAnswer int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	idxWASRequest int NULL,
	SentKey nvarchar(1000) NULL
);

CREATE TABLE tblInstCode (
	idInstCode int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	idxWASRequest int NULL,
	Code nvarchar(255) NULL,
	InstCode nvarchar(255) NULL
);

CREATE TABLE tblCustomerInfo (
	idCustomerInfo int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	CompanyName nvarchar(100) NULL,
	FirstName nvarchar(50) NULL,
	LastName nvarchar(50) NULL,
	Salutation nvarchar(50) NULL,
	AcademicTitle nvarchar(50) NULL,
	JobTitle nvarchar(100) NULL,
	StreetAddress1 nvarchar(100) NULL,
	StreetAddress2 nvarchar(100) NULL,
	ZIP nvarchar(20) NULL,
	City nvarchar(100) NULL,
	State nvarchar(100) NULL,
	Country nvarchar(100) NULL,
	Phone1 nvarchar(50) NULL,
	Phone2 nvarchar(50) NULL,
	Language nvarchar(50) NULL,
	WebAddress nvarchar(255) NULL,
	Newsletter1 bit NULL,
	Newsletter2 bit NULL,
	Newsletter3 bit NULL,
	Newsletter4 bit NULL,
	Customer1 nvarchar(255) NULL,
	Customer2 nvarchar(255) NULL,
	EntryKey nvarchar(255) NULL,
	Projectname nvarchar(100) NULL,
	eMail nvarchar(100) NULL
);

INSERT INTO tblUser (Username, Password, FirstName, LastName, Alias, eMail, IsAdministrator, ViewAndModify, Tools, IsActive,
	ChangePassword, Language, DateFormat, GridFontSize, GridRowCount, ReportGenTimeout, DisplayFieldsWASActivation,
	DisplayFieldsWASRequest, Created, CreatedBy)
VALUES (N'admin', N'', N'', N'Administrator', N'admin', N'', 1, 1, 1, 1,
	1, N'english', N'DD/MM/YYYY', N'10pt', 50, 15, N'Check Licence Days;Entry Key;Is Locked;Key Type;Maximum Tries;Module ID;Project name;Tries',
	N'Request Time;Customer Name;eMail;Module ID;OEM Name;Project name;Request Type;Result;Entry Key', getdate(), N'admin');
