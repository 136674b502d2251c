/*
 * Provides a fixed string through one method, with access restricted by a link-time strong-name
 * check on callers.
 */
using System;
using System.Security.Permissions;

namespace SecureLibrary
{
    /// <summary>
    /// LinkDemand checks only the immediate caller, when its code is linked, against this public
    /// key.
    /// </summary>
    [StrongNameIdentityPermissionAttribute(SecurityAction.LinkDemand,
   PublicKey =
"0024000004800000940000000602000000240000525341310004000001000100"+
"D353D6DE2BE4BC60048A198B5509CF4DF479CBD614EB9FBE3FCDF68937E7116"+
"30B6F21FA2E7C153F319D21342B1C8C272647939816EEE90D011D8A17FDF6AA"+
"220B4C6F2043496277C1BC392EAD8F0BDEB90465A7EB9C470E1C699ECD1A8E8"+
"3C670CD74440B0033D7D4C74F7F6C9392F83DCD95054A8DAA575390CFC1FCF5"+
"86BF"
    )]
    public class SecretWordProvider
    {
        public SecretWordProvider()
        {
        }
        public String GetSecretWord()
        {
            return ("ExampleSecretWord");
        }
    }
}
