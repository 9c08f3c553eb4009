/*
 * Maps a ReportType to the display name shown for it. Each listed case returns fixed text that may
 * differ from the member name; for example, Credential becomes "Employee Credentials". Every other
 * member falls back to its enum name through ToString, so a new ReportType shows its raw name
 * until a case is added here.
 */
using System;

namespace Analytic.Schools
{
    public class ReportFriendlyNames
    {
        /// <summary>
        /// Static and stateless. Every path assigns text, so the result is never null.
        /// </summary>
        public static string ConvertToFriendlyReportName(ReportType reportType)
        {
            string name = "";
            switch (reportType)
            {
                // Employee maps to "Employee Details", a name distinct from EmployeeInformation's
                // "Employee Information" below.
                case ReportType.Employee:
                    name = "Employee Details";
                    break;
                // Hyphenated names join two record kinds: "Employee-Position" and "Employee-Job".
                case ReportType.EmployeePosition:
                    name = "Employee-Position";
                    break;
                case ReportType.EmployeeJob:
                    name = "Employee-Job";
                    break;
                case ReportType.PositionControl:
                    name = "Position Control";
                    break;
                // PositionCompare and PositionBudget read as "Position Comparison" and "Position
                // Budgets", not as their member names.
                case ReportType.PositionCompare:
                    name = "Position Comparison";
                    break;
                case ReportType.PositionBudget:
                    name = "Position Budgets";
                    break;
                case ReportType.SalaryDetail:
                    name = "Salary Detail";
                    break;
                // Distribution reports take a plural name; for example, PayrollDistribution
                // becomes "Payroll Distributions".
                case ReportType.EmployeeDistribution:
                    name = "Employee Distributions";
                    break;
                case ReportType.PositionDistribution:
                    name = "Position Distributions";
                    break;
                case ReportType.PayrollDistribution:
                    name = "Payroll Distributions";
                    break;
                case ReportType.EmployeeInformation:
                    name = "Employee Information";
                    break;
                case ReportType.EmployeeDegrees:
                    name = "Employee Degrees";
                    break;
                case ReportType.EmployeeClasses:
                    name = "Employee Classes";
                    break;
                case ReportType.EmployeeContacts:
                    name = "Employee Contacts";
                    break;
                case ReportType.EmployeeCertifications:
                    name = "Employee Certifications";
                    break;
                case ReportType.EmployeeEvaluations:
                    name = "Employee Evaluations";
                    break;
                // CredentialSubject and Credential yield separate names. Only the subject variant
                // is hyphenated, and the other gains an "Employee" prefix.
                case ReportType.CredentialSubject:
                    name = "Credential-Subjects";
                    break;
                case ReportType.Credential:
                    name = "Employee Credentials";
                    break;
                // Both change reports gain a "Portal" prefix that is not in their member names.
                case ReportType.DirectoryChanges:
                    name = "Portal Directory Changes";
                    break;
                case ReportType.ContactChanges:
                    name = "Portal Contact Changes";
                    break;
                // Leave reports keep their member names, split into words.
                case ReportType.LeaveDetail:
                    name = "Leave Detail";
                    break;
                case ReportType.LeaveCategory:
                    name = "Leave Category";
                    break;
                case ReportType.LeaveSummary:
                    name = "Leave Summary";
                    break;
                case ReportType.LeaveReason:
                    name = "Leave Reason";
                    break;
                // Pluralized: AssignmentLetter becomes "Assignment Letters", and MailingNotice
                // becomes "Mailing Notices".
                case ReportType.AssignmentLetter:
                    name = "Assignment Letters";
                    break;
                case ReportType.MailingNotice:
                    name = "Mailing Notices";
                    break;
                case ReportType.RetroPayroll:
                    name = "Retro Payroll";
                    break;
                // Activity gains a "Financial" prefix, in line with FinancialDetail and
                // FinancialSummary below.
                case ReportType.Activity:
                    name = "Financial Activity";
                    break;
                case ReportType.FinancialDetail:
                    name = "Financial Detail";
                    break;
                case ReportType.TrialBalance:
                    name = "Trial Balance";
                    break;
                case ReportType.FinancialSummary:
                    name = "Financial Summary";
                    break;
                // Covers unlisted members and values outside the enum; for example, an undefined
                // (ReportType)999 renders as "999".
                default:
                    name = reportType.ToString();
                    break;

            }
            return name;
        }
    }
}
