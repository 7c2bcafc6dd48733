namespace App
{
    internal static class ImageResources
    {
        /// <summary>
        /// The socket policy document the policy server sends in answer to a policy request: any
        /// domain may connect to the ports such clients are allowed to use.
        /// </summary>
        internal static string clientaccesspolicy
        {
            get
            {
                return "<?xml version=\"1.0\" encoding=\"utf-8\"?><access-policy><cross-domain-access><policy>"
                    + "<allow-from><domain uri=\"*\" /></allow-from>"
                    + "<grant-to><socket-resource port=\"4502-4534\" protocol=\"tcp\" /></grant-to>"
                    + "</policy></cross-domain-access></access-policy>";
            }
        }
    }
}
