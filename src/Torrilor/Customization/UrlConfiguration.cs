/*
 * Holds the fixed web addresses and bare host names the app uses, and groups the host names into
 * two public, mutable static lists. The URL constants carry a scheme and full path, while the
 * domain constants hold only host names. Both lists contain only domain constants, never full
 * URLs. How the lists are matched against addresses is not decided here.
 */
using System;
using System.Collections.Generic;

namespace Torrilor.Customization
{
    public static class UrlConfiguration
    {
        /// <summary>
        /// Public URLs are complete and can be loaded as they are, while the private domain
        /// constants below can be reached from outside only through the two lists.
        /// </summary>
        public const string LOGIN_URL = "https://e-tjanster.1177.se/mvk/login/login.xhtml";
        public const string JOURNALEN_URL = "https://journalen.1177.se";
        public const string SKANE_TIDBOK_DOMAIN = "tidbokrs.skane.se";
        public const string START_PAGE_URL = "https://www.1177.se";
        public const string COVID_URL = "https://www.1177.se/om-covid-19";
        public const string RECEPT_URL = "https://lakemedelskollen.ehalsomyndigheten.se/lmkoll-web/saml.sso/login/eid?target=/lmkoll-web/secured/my-prescriptions.xhtml&&facilityName=L%C3%A4kemedelstj%C3%A4nster";
        private const string DOMAIN = "1177.se";
        private const string BANK_ID_DOMAIN = "funktionstjanster.se";
        private const string JOURNALEN_JALRATRO_DOMAIN = "journalen.jalratro.se";
        private const string EHALSOMYNDIGHETEN_DOMAIN = "ehalsomyndigheten.se";
        private const string SOB_HOST = "sob.1177.se";
        private const string VARDSYNPUNKTER_DOMAIN = "vardsynpunkter.sll.se";
        private const string SYNPUNKTERKLAGOMAL_DOMAIN = "synpunkterklagomal.sll.se";
        public const string MINA_TRANINGSPROGRAM_DOMAIN = "exorlive.com";
        private const string PEP_1177_DOMAIN = "pep.1177.se";
        private const string BOKADE_TIDER_DOMAIN = "bokadetider.1177.se";
        private const string HOGKOSTNADSSKYDD_DOMAIN = "hogkostnadsskydd.1177.se";
        private const string FORMULAR_DOMAIN = "formular.1177.se";
        private const string ARENDE_DOMAIN = "arende.1177.se";
        private const string VARDVAL_DOMAIN = "listning.1177.se";
        /// <summary>
        /// Both logout values are a host plus a path with no scheme, unlike the URLs above.
        /// </summary>
        public const string TRANINGSPROGRAM_LOGOUT = "sso.exorlive.com/auth/Signout";
        public const string TRANINGSPROGRAM_TEST_LOGOUT = "sso.test.exorlive.com/auth/Signout";

        /// <summary>
        /// Nine hosts. This is a public static field, so any caller can add or remove entries, and
        /// every later reader sees the change.
        /// </summary>
        public static List<String> approvedDomains = new List<String>() {
            DOMAIN,
            BANK_ID_DOMAIN,
            JOURNALEN_JALRATRO_DOMAIN,
            EHALSOMYNDIGHETEN_DOMAIN,
            SOB_HOST,
            VARDSYNPUNKTER_DOMAIN,
            SKANE_TIDBOK_DOMAIN,
            MINA_TRANINGSPROGRAM_DOMAIN,
            SYNPUNKTERKLAGOMAL_DOMAIN,
        };

        /// <summary>
        /// Thirteen hosts. Unlike the first list it leaves out DOMAIN and BANK_ID_DOMAIN, and it
        /// adds six hosts under 1177.se that the first list does not name. SOB_HOST and five other
        /// hosts appear in both lists.
        /// </summary>
        public static List<String> loggedInDomains = new List<String>() {
            JOURNALEN_JALRATRO_DOMAIN,
            EHALSOMYNDIGHETEN_DOMAIN,
            SOB_HOST,
            VARDSYNPUNKTER_DOMAIN,
            SKANE_TIDBOK_DOMAIN,
            PEP_1177_DOMAIN,
            BOKADE_TIDER_DOMAIN,
            HOGKOSTNADSSKYDD_DOMAIN,
            FORMULAR_DOMAIN,
            ARENDE_DOMAIN,
            VARDVAL_DOMAIN,
            MINA_TRANINGSPROGRAM_DOMAIN,
            SYNPUNKTERKLAGOMAL_DOMAIN
        };
    }
}
