/*
 * Spanish language type keeping all LocalisationLanguage behaviour unchanged.
 */
namespace PRIBEVAN.Localisation {

   public class SpanishLocalisationLanguage : LocalisationLanguage {

      public SpanishLocalisationLanguage() : base() {
      }
   }
}
