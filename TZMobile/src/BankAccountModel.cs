/*
 * Serializable holder for one bank account of a company, as listed in CompanyModel.BankAccounts.
 */
using System;

namespace TZMobile
{
    [Serializable]
    public class BankAccountModel
    {
        /// <summary>
        /// Every parameter defaults to an empty string, so a no-argument instance has no null
        /// fields.
        /// </summary>
        public BankAccountModel(string bank = "",string title = "",string accountNo = "")
        {
            Bank = bank;
            Title = title;
            AccountNo = accountNo;
        }
        public string Title { get; set; }
        public string AccountNo { get; set; }
        public string Bank { get; set; }
    }
}
