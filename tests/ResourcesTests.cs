/*
 * Checks the generated Resources class against its neutral resource set using reflection. Each
 * public static string property must equal the invariant entry of its own name, and no entry may
 * lack a property. The culture test reuses the helpers that collect properties and neutral texts,
 * switching Resources.Culture and then CurrentUICulture.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Vividl.Properties;
using Xunit;

namespace Vividl.Tests
{
    // One class, so that the tests that change Resources.Culture and CurrentUICulture never run beside the others.
    public class ResourcesTests
    {
        // The keys whose texts carry placeholders, as README.md lists them, with how many values each takes.
        private static readonly Dictionary<string, int> PlaceholderKeys = new Dictionary<string, int>
        {
            ["MainWindow_CountFailedFetches"] = 1,
            ["SettingsWindow_Version"] = 1,
            ["VideoEntry_CurrentProgress"] = 1,
            ["VideoEntry_DownloadSpeed"] = 1,
            ["VideoEntry_RemainingTime"] = 1,
            ["VideoEntry_TotalDownloadSize"] = 1,
            ["YtdlUpdateService_NewUpdateMessage"] = 1,
        };

        /// <summary>
        /// ResourceManager and Culture are left out because their types are not string.
        /// </summary>
        private static PropertyInfo[] TextProperties() =>
            typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string)).ToArray();

        /// <summary>
        /// Loads only the invariant set, creating it if needed and not trying parent cultures; a
        /// non-string value would fail the cast.
        /// </summary>
        private static Dictionary<string, string> NeutralTexts() =>
            Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false)
                .Cast<DictionaryEntry>().ToDictionary(e => (string)e.Key, e => (string)e.Value);

        /// <summary>
        /// The indexer throws KeyNotFoundException for a property without a neutral entry, so this
        /// also checks that every property has a key.
        /// </summary>
        private static void AssertPropertiesGiveNeutralTexts()
        {
            var neutral = NeutralTexts();
            foreach (var property in TextProperties())
                Assert.Equal(neutral[property.Name], (string)property.GetValue(null));
        }

        [Fact]
        public void EveryPropertyReturnsItsOwnTextAndTheResourcesHoldNothingElse()
        {
            var properties = TextProperties();
            var neutral = NeutralTexts();
            // Adding or removing a resource fails here until this count is updated.
            Assert.Equal(176, properties.Length);
            // Sorting both lists makes the check independent of order, so an extra key or an extra
            // property fails.
            Assert.Equal(properties.Select(p => p.Name).OrderBy(n => n), neutral.Keys.OrderBy(k => k));
            foreach (var property in properties)
            {
                var text = (string)property.GetValue(null);
                Assert.False(string.IsNullOrWhiteSpace(text), property.Name);
                Assert.NotEqual(property.Name, text, System.StringComparer.OrdinalIgnoreCase);
                Assert.Equal(neutral[property.Name], text);
            }
        }

        [Fact]
        public void KeysGiveThePropertyTextsAndUnknownKeysGiveNull()
        {
            foreach (var property in TextProperties())
                Assert.Equal((string)property.GetValue(null), Resources.ResourceManager.GetString(property.Name));
            // GetString returns null for an absent key rather than throwing.
            Assert.Null(Resources.ResourceManager.GetString("MainWindow_NoSuchKey"));
        }

        [Fact]
        public void CulturesWithoutTranslationGiveTheNeutralTexts()
        {
            var uiCulture = CultureInfo.CurrentUICulture;
            try
            {
                Resources.Culture = new CultureInfo("de-DE");
                AssertPropertiesGiveNeutralTexts();
                // With Culture cleared, the second pass looks texts up through CurrentUICulture.
                Resources.Culture = null;
                CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
                AssertPropertiesGiveNeutralTexts();
            }
            finally
            {
                // Restores both cultures even when an assertion throws.
                Resources.Culture = null;
                CultureInfo.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void PlaceholderTextsFormatWithEachValueAndNoOtherTextHasPlaceholders()
        {
            foreach (var (key, count) in PlaceholderKeys)
            {
                // For a count of 1 this gives the single marker <value0>, which must then appear
                // in the result.
                var values = Enumerable.Range(0, count).Select(i => "<value" + i + ">").ToArray();
                var result = string.Format(Resources.ResourceManager.GetString(key), values);
                Assert.All(values, value => Assert.Contains(value, result));
                // Any brace left after formatting fails, including one produced from an escaped
                // {{.
                Assert.DoesNotContain("{", result);
            }
            // Any other text containing an opening brace fails, so a new placeholder text needs an
            // entry in PlaceholderKeys.
            foreach (var (key, text) in NeutralTexts())
                Assert.True(PlaceholderKeys.ContainsKey(key) || !text.Contains('{'), key);
        }
    }
}
