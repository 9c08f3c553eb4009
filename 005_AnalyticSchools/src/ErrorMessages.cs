/*
 * Fixed user-facing error texts shared across the code. They cover rejected API tokens and import
 * files that lack data, records, headers or required columns.
 */
namespace Analytic.Schools
{
    public static class ErrorMessages
    {
        public const string ApiInvalidToken = "Invalid API token";
        /// <summary>
        /// Text for a token whose stored IP address differs from the caller's.
        /// </summary>
        public const string ApiInvalidTokenIP = "Invalid API token. Your IP address does not match the IP address associated with the token.";
        public const string ApiInvalidTokenClient = "Invalid client specified by token";
        public const string ApiTokenCannotAccessResource = "The authorization token is not allowed to access this API resource.";
        public const string ApiInvalidHours = "API access to this resource is not allowed at this time of day.";
        public const string ImportNoData = "The import file contained no data.";
        public const string ImportNoLines = "The import file contained no records.";
        public const string ImportNoColumns = "The import file contained no column headers.";
        /// <summary>
        /// Either identifier column satisfies this rule; the file needs at least one of the two.
        /// </summary>
        public const string EmailImportNoEmpID = "The import file must contain an employee ID or Social Security Number column.";
        /// <summary>
        /// As above, either the email column or the work email column is enough.
        /// </summary>
        public const string EmailImportNoEmail = "The import file must contain either an email column or work email column.";
    }
}
