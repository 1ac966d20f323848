/*
 * Serializable company contact details, read from configuration as TZMConfig.CompanyDetails, with
 * phone and cell numbers as arrays and a list of bank accounts.
 */
using System;
using System.Collections.Generic;

namespace TZMobile
{
    [Serializable]
    public class CompanyModel
    {
        public CompanyModel()
        {
            // Only the list starts non-null; the other properties stay null until set.
            BankAccounts = new List<BankAccountModel>();
        }
        public string OwnerName { get; set; }
        public string CompanyName { get; set; }
        public string[] CompanyPhone { get; set; }
        public string[] CompanyCell { get; set; }
        public string CompanyAddress { get; set; }
        public string CompanyEmail { get; set; }
        public List<BankAccountModel> BankAccounts { get; set; }
    }
}
