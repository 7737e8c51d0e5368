/*
 * Declares the entity types of the access library. Most are empty classes that serve only as type
 * names, and six classes hold an ASTABLE constant with a table name.
 */
namespace AccessLogic.AccessEntities
{
    // Classes that the library names as property and parameter types, with no member in use.
    public class Employees { }
    public class Visitors { }
    public class Users { }
    public class Cards { }
    public class Groups { }
    public class Departments { }
    public class Acounts { }
    public class Alerts { }
    public class CardRequisition { }
    public class VisitorSchedules { }
    public class Articles { }
    public class EmployeeMoviments { }
    public class VisitorMoviments { }
    public class AccessTimeZone { }
    public class Vacations { }
    public class Absences { }
    public class Reasons { }
    public class VisitorAssociation { }
    public class CardProfiles { }
    public class Zones { }
    public class Spaces { }
    public class CardCharges { }
    public class Roles { }
    public class Functions { }
    public class Holidays { }
    public class Parameters { }
    public class AllAuxTables { }

    /// <summary>
    /// ASTABLE names the table that CommonMethods.AddUserPermissions joins its filter on.
    /// </summary>
    public class Department
    {
        public const string ASTABLE = "Departments";
    }

    public class Visitor
    {
        public const string ASTABLE = "Visitors";
    }

    public class Employee
    {
        /// <summary>
        /// These values are const, so they are compiled into every calling assembly; changing one
        /// means rebuilding those callers as well.
        /// </summary>
        public const string ASTABLE = "Employees";
    }

    public class Door
    {
        /// <summary>
        /// This is the same Doors table that DataLayerExecute writes to.
        /// </summary>
        public const string ASTABLE = "Doors";
    }

    public class Schedules
    {
        public const string ASTABLE = "Schedules";
    }

    public class Moviments
    {
        /// <summary>
        /// Movements is nested in Moviments, so callers reach it as Moviments.Movements.ASTABLE.
        /// </summary>
        public class Movements
        {
            public const string ASTABLE = "Moviments";
        }
    }
}
