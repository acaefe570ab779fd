// Stand-in for the sign-in library AspNet.Credential (not to be had): the member the back end reads.
namespace AspNet.Credential
{
    public static class CredentialService
    {
        /// <summary>超级管理员用户名</summary>
        public static string SuperAdministratorUserName
        {
            get { return "admin"; }
        }
    }
}
