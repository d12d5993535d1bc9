/*
 * Static helpers for setting rows. Query builds a filtered query, Find takes its first match for a
 * key, and UpdateOrCreate uses Find to either change the found row or add a new one. Adds,
 * removals and updates stay staged in the context until it is saved.
 */
using System.Linq;
using Sellerix.Purchases.DAL.Models;

namespace Sellerix.Purchases.DAL.Services
{
    public static class CustomSettingsService
    {
        public static CustomSetting Create(IDbContext context, byte key, string value)
        {
            var customSetting = new CustomSetting(key, value);
            return context.CustomSettings.Add(customSetting);
        }

        public static IQueryable<CustomSetting> Query(IDbContext context, byte? key = null, string value = null)
        {
            IQueryable<CustomSetting> query = context.CustomSettings;

            // A null key, or a null or empty value, skips that filter, so Query(context) returns
            // every setting.
            if (key != null)
            {
                query = query.Where(x => x.Key == key);
            }

            if (!string.IsNullOrEmpty(value))
            {
                query = query.Where(x => x.Value == value);
            }

            return query;
        }

        public static CustomSetting Find(IDbContext context, byte key)
        {
            return Query(context, key).FirstOrDefault();
        }

        public static void Remove(IDbContext context, CustomSetting customSetting)
        {
            context.CustomSettings.Remove(customSetting);
        }

        public static CustomSetting UpdateOrCreate(IDbContext context, byte settingsKey, string value)
        {
            CustomSetting setting = Find(context, settingsKey);
            if (setting == null)
            {
                return Create(context, settingsKey, value);
            }

            // The context tracks the found row, so changing Value is enough for the next save to
            // write it.
            setting.Update(value);
            return setting;
        }
    }
}
