-- The one database of the program: the tables and views that its jobs' SQL uses.
-- Runs unchanged on SQL Server and on the stand-in in stubs/SqlServer.

-- 001_DataLayer
CREATE TABLE TaskManagement (
    idTaskManagement NVARCHAR(50) NOT NULL PRIMARY KEY,
    name NVARCHAR(255),
    active BIT,
    createdAt DATETIME,
    updatedAt DATETIME,
    updatedBy NVARCHAR(50)
);
CREATE TABLE TaskManagementEmployees (
    idTaskManagementEmployees NVARCHAR(50) NOT NULL PRIMARY KEY,
    idTaskManagement NVARCHAR(50),
    idEmployees NVARCHAR(50),
    idMachines NVARCHAR(50),
    startDate DATETIME,
    endDate DATETIME,
    hours FLOAT,
    createdBy NVARCHAR(50)
);
CREATE TABLE EmployeesParameters (
    idEmployees NVARCHAR(50) NOT NULL,
    parameterName NVARCHAR(100) NOT NULL,
    value NVARCHAR(4000),
    updatedAt DATETIME,
    PRIMARY KEY (idEmployees, parameterName)
);
CREATE TABLE WarningsDocumentsEmployees (
    idWarningsDocumentsEmployees NVARCHAR(50) NOT NULL PRIMARY KEY,
    idWarningsDocuments NVARCHAR(50),
    idEmployees NVARCHAR(50),
    downloaded BIT DEFAULT 0,
    readed BIT DEFAULT 0,
    updatedAt DATETIME
);
