/*
 * Portuguese language type keeping all LocalisationLanguage behaviour unchanged.
 */
namespace PRIBEVAN.Localisation {

   public class PortugueseLocalisationLanguage : LocalisationLanguage {

      public PortugueseLocalisationLanguage() : base() {
      }
   }
}
