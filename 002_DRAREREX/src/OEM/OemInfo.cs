/*
 * Constants naming the product, its registry path, a default database password and two Windows
 * service names.
 */
namespace OEM
{
    public static class OemInfo
    {
        public const string ProductBaseName      = "Intellect";
        public const string SOFTWARE_DRAREREX         = @"SOFTWARE\DRAREREX";
        /// <summary>
        /// Built from the two constants above, so it reads SOFTWARE\DRAREREX\Intellect.
        /// </summary>
        public const string SOFTWARE_DRAREREX_INTELLECT = SOFTWARE_DRAREREX+@"\"+ProductBaseName;

        public const string DefaultSQLDatabasePassword = "<DEFAULT_DB_PASSWORD>";
        public const string VmsServiceName = "IntellectRunSrv";
        public const string ElasticsearchServiceName = "intellect-title-indexer";
    }
}
