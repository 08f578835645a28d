/*
 * Holds no state or behaviour; its only member is a parameterless constructor.
 */
using PRIBEVAN.Storage;
using UnityEngine;
using PRIBEVAN.Achievements;
using PRIBEVAN.Localisation;


namespace PRIBEVAN.Achievements
{
    public class AchievementPlatformTools
    {
        public AchievementPlatformTools()
        {
        }
    }
}
