-- The one database of the program: the tables and views that the program's SQL uses.
-- Runs unchanged on SQL Server and on the stand-in in stubs/SqlServer.

-- DataLayer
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

-- PushServer
CREATE TABLE Parameters (
    name NVARCHAR(100),
    value NVARCHAR(4000)
);
CREATE TABLE Employees (
    idEmployees NVARCHAR(50) NOT NULL PRIMARY KEY,
    number INT,
    name NVARCHAR(255),
    gender INT,
    dateBirth NVARCHAR(255),
    idDepartment NVARCHAR(50),
    idProfile NVARCHAR(50),
    fiscalNumber NVARCHAR(255),
    identityTicket NVARCHAR(255),
    identityTicketDate NVARCHAR(255),
    identityTicketCity NVARCHAR(50),
    passportNumber NVARCHAR(255),
    passportCountry NVARCHAR(50),
    joinDate NVARCHAR(255),
    nationality NVARCHAR(50),
    address NVARCHAR(255),
    postalCode NVARCHAR(255),
    companyMobilePhone NVARCHAR(255),
    city NVARCHAR(50),
    country NVARCHAR(50),
    personalHousePhone NVARCHAR(255),
    personalMobilePhone NVARCHAR(255),
    personalEmail NVARCHAR(255),
    companyPhone NVARCHAR(255),
    companyEmail NVARCHAR(255),
    password NVARCHAR(255),
    photo NVARCHAR(255),
    emergencyName1 NVARCHAR(255),
    emergencyPhone1 NVARCHAR(255),
    emergencyName2 NVARCHAR(255),
    emergencyPhone2 NVARCHAR(255),
    bloodType NVARCHAR(255),
    enable BIT,
    oldEmployee BIT,
    notes NVARCHAR(255),
    socialSecurity NVARCHAR(255),
    idAcademicDegree NVARCHAR(50),
    workType NVARCHAR(50),
    deviceName NVARCHAR(255),
    devicePrivilege INT,
    minWeekHours NVARCHAR(50),
    rhEmployeeNumber NVARCHAR(50),
    activeDirName NVARCHAR(255),
    hoursPackage INT,
    workCity NVARCHAR(50),
    maritalStatus INT,
    vigilantNumber NVARCHAR(50),
    nib NVARCHAR(255),
    typeID1 INT,
    typeID2 INT,
    dependenceNumber NVARCHAR(255),
    initials NVARCHAR(50),
    removeLunchHour BIT,
    createdAt DATETIME,
    price NVARCHAR(50),
    deficiency INT,
    removeLunchHourWithoutMoviments BIT,
    deleted BIT,
    hasAccess BIT,
    nib2 NVARCHAR(255),
    nib3 NVARCHAR(255),
    nib4 NVARCHAR(255),
    ignoreHolidays BIT,
    publicFunctionJoinDate NVARCHAR(255),
    professionalSituation NVARCHAR(255),
    numberProfessionalSituation NVARCHAR(255),
    ignoreExtraHours BIT,
    taskManagementDifferentValue BIT,
    taskManagementIndexType INT,
    taskManagementIndexValue INT,
    typeOfApproval INT,
    paymentDate NVARCHAR(255),
    updatedAt DATETIME
);
CREATE TABLE RfidCards (
    idRfidCards NVARCHAR(50) NOT NULL PRIMARY KEY,
    number NVARCHAR(50),
    active BIT,
    customID INT,
    idDevicesType NVARCHAR(50),
    createdAt DATETIME,
    updatedAt DATETIME
);
CREATE TABLE EmployeesRfidCards (
    idEmployees NVARCHAR(50),
    idRfidCards NVARCHAR(50),
    createdAt DATETIME
);
CREATE TABLE SyncToServer (
    oid NVARCHAR(50),
    query NVARCHAR(4000),
    crt_at DATETIME,
    upl_at DATETIME,
    state INT
);
CREATE TABLE Devices (
    serialNumber NVARCHAR(50) NOT NULL PRIMARY KEY,
    lastCommunication DATETIME,
    ipAddress NVARCHAR(50),
    updatedAt DATETIME
);
CREATE TABLE EmployeesGPRS (
    idDevices NVARCHAR(50),
    deletedAt DATETIME
);
CREATE TABLE CHECKINOUT (
    USERID NVARCHAR(50),
    CHECKTIME DATETIME,
    CHECKTYPE NVARCHAR(10),
    VERIFYCODE INT,
    MACHINE NVARCHAR(50)
);
CREATE TABLE CommandsGRPS (
    idCommandsGRPS INT IDENTITY(1,1) PRIMARY KEY,
    COMMAND NVARCHAR(4000),
    STATE INT,
    serialNumber NVARCHAR(50),
    createdAt DATETIME,
    ExecutedDate DATETIME,
    Result NVARCHAR(4000),
    updatedAt DATETIME,
    deletedAt DATETIME
);

-- AccessLogic
CREATE TABLE Doors (
    idDoor NVARCHAR(50) NOT NULL PRIMARY KEY,
    idDoorType NVARCHAR(50),
    idReader NVARCHAR(50),
    idRelay NVARCHAR(50),
    idDevices NVARCHAR(50),
    releaseTime INT,
    active BIT,
    idDoorMovimentType NVARCHAR(50),
    doorName NVARCHAR(255),
    idRelayDeny NVARCHAR(50),
    Control INT DEFAULT 0,
    createdAt DATETIME,
    updatedAt DATETIME,
    deletedAt DATETIME
);
CREATE TABLE Relays (
    idRelay NVARCHAR(50) NOT NULL PRIMARY KEY,
    idDevices NVARCHAR(50),
    number INT,
    name NVARCHAR(255),
    description NVARCHAR(255)
);
CREATE TABLE DoorTypes (
    idDoorType NVARCHAR(50) NOT NULL PRIMARY KEY,
    name NVARCHAR(255),
    number INT,
    description NVARCHAR(255)
);
INSERT INTO DoorTypes (idDoorType, name, number, description) VALUES
    ('1', 'UNIDIRECCIONAL_FINGERPRINT_KEYBOARD', 1, 'One-way door, fingerprint and keyboard'),
    ('2', 'UNIDIRECCIONAL_WIEGAND_KEYBOARD', 2, 'One-way door, Wiegand and keyboard'),
    ('3', 'BIDIRECCIONAL_FINGERPRINT_KEYBOARD', 3, 'Two-way door, fingerprint and keyboard'),
    ('4', 'BIDIRECCIONAL_WIEGAND_KEYBOARD', 4, 'Two-way door, Wiegand and keyboard'),
    ('5', 'UNIDIRECCIONAL_MIFARE_KEYBOARD', 5, 'One-way door, Mifare and keyboard'),
    ('6', 'BIDIRECCIONAL_MIFARE_KEYBOARD', 6, 'Two-way door, Mifare and keyboard');
CREATE TABLE EmployeeDoors (
    idEmployee NVARCHAR(50) NOT NULL,
    idDoor NVARCHAR(50) NOT NULL
);
CREATE TABLE VisitorDoors (
    idVisitor NVARCHAR(50) NOT NULL,
    idDoor NVARCHAR(50) NOT NULL
);
CREATE TABLE ParkingLotSensorsDoors (
    idParkingLotSensors NVARCHAR(50) NOT NULL,
    idDoor NVARCHAR(50) NOT NULL
);
CREATE TABLE Sounds (
    idSounds NVARCHAR(50) NOT NULL PRIMARY KEY,
    fileName NVARCHAR(255)
);
CREATE TABLE DoorSounds (
    idDoorSounds NVARCHAR(50) NOT NULL PRIMARY KEY,
    idDoor NVARCHAR(50),
    idSounds NVARCHAR(50)
);
GO
CREATE VIEW SOUNDSDOORS AS
    SELECT DoorSounds.idDoorSounds, DoorSounds.idDoor, DoorSounds.idSounds, Sounds.fileName, Doors.idDevices
    FROM DoorSounds
    INNER JOIN Sounds ON Sounds.idSounds = DoorSounds.idSounds
    INNER JOIN Doors ON Doors.idDoor = DoorSounds.idDoor;
GO
