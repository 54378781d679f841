using UnityEngine;
using FyberLitJson;
using System;

namespace FyberPlugin
{
    /// <summary>
    /// Implicit ordinals, so inserting or reordering members changes their numbers; other is last,
    /// at 2.
    /// </summary>
    public enum UserGender
    {
        /// <summary>
        /// Male
        /// </summary>
        male,

        /// <summary>
        /// Female
        /// </summary>
        female,

        /// <summary>
        /// Gender other
        /// </summary>
        other
    }

    /// <summary>
    /// Here other is first (0) and none is 1, unlike UserGender and UserEthnicity, where other is
    /// last. Names are lowercase with underscores, so ToString() gives them unchanged, for example
    /// "high_school".
    /// </summary>
    public enum UserEducation
    {
        /// <summary>
        /// Other education
        /// </summary>
        other,

        /// <summary>
        /// No education
        /// </summary>
        none,

        /// <summary>
        /// High school
        /// </summary>
        high_school,

        /// <summary>
        /// In college
        /// </summary>
        in_college,

        /// <summary>
        /// Some college
        /// </summary>
        some_college,

        /// <summary>
        /// Associates
        /// </summary>
        associates,

        /// <summary>
        /// Bachelors
        /// </summary>
        bachelors,

        /// <summary>
        /// Masters
        /// </summary>
        masters,

        /// <summary>
        /// Doctorate
        /// </summary>
        doctorate
    }

    /// <summary>
    /// other is last here, at 8.
    /// </summary>
    public enum UserEthnicity
    {
        /// <summary>
        /// Asian
        /// </summary>
        asian,

        /// <summary>
        /// Black
        /// </summary>
        black,

        /// <summary>
        /// Hispanic
        /// </summary>
        hispanic,

        /// <summary>
        /// Indian
        /// </summary>
        indian,

        /// <summary>
        /// Middle Eastern
        /// </summary>
        middle_eastern,

        /// <summary>
        /// Native American
        /// </summary>
        native_american,

        /// <summary>
        /// Pacific Islander
        /// </summary>
        pacific_islander,

        /// <summary>
        /// White
        /// </summary>
        white,

        /// <summary>
        /// Other nationality
        /// </summary>
        other
    }

    /// <summary>
    /// unknown is the catch-all value, at 3.
    /// </summary>
    public enum UserSexualOrientation
    {
        /// <summary>
        /// Straight
        /// </summary>
        straight,

        /// <summary>
        /// Bisexual
        /// </summary>
        bisexual,

        /// <summary>
        /// Gay
        /// </summary>
        gay,

        /// <summary>
        /// Unknown
        /// </summary>
        unknown
    }

    /// <summary>
    /// There is no catch-all member; every value names a specific status.
    /// </summary>
    public enum UserMaritalStatus
    {
        /// <summary>
        /// Single
        /// </summary>
        single,

        /// <summary>
        /// In a relationship
        /// </summary>
        relationship,

        /// <summary>
        /// Married
        /// </summary>
        married,

        /// <summary>
        /// Divorced
        /// </summary>
        divorced,

        /// <summary>
        /// Engaged
        /// </summary>
        engaged
    }

    /// <summary>
    /// Only two values: wifi is 0 and three_g is 1.
    /// </summary>
    public enum UserConnection
    {
        /// <summary>
        /// Wifi
        /// </summary>
        wifi,

        /// <summary>
        /// Cellular (3G)
        /// </summary>
        three_g
    }
}
