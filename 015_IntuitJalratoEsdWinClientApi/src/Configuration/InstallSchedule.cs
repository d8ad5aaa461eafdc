using System;

using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Specific.Logging;
using System.Reflection;

namespace Intuit.Jalrato.Esd.WinClient.Api.Configuration
{
    /// <summary>
    ///   Specifies the time of day and days of the week that an update installation can be
    ///   performed.
    /// </summary>
    public class InstallSchedule
    {
        #region Constants

        private static readonly ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion // Constants

        #region Member Variables

        private DateTime mTimeOfDay;
        private DaysOfWeek mDaysOfWeek;
        
        #endregion // Member Variables

        #region Constructors

        /// <summary>
        ///   Constructs an instance of <see cref="InstallSchedule" />.
        /// </summary>
        /// <param name="timeOfDay">
        ///   the start time that the allowable installation window begins
        /// </param>
        /// <param name="daysOfWeek">
        ///   one or more days of the week that installation can be performed
        /// </param>
        public InstallSchedule(DateTime timeOfDay, DaysOfWeek daysOfWeek)
        {
            mTimeOfDay = timeOfDay;
            mDaysOfWeek = daysOfWeek;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        ///   Specifies the time of day that the installation window opens.
        /// </summary>
        public DateTime TimeOfDay
        {
            get { return mTimeOfDay; }
        }

        /// <summary>
        ///   Specifies days of the week that an update installation can be performed.
        /// </summary>
        public DaysOfWeek DaysOfWeek
        {
            get { return mDaysOfWeek; }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        ///   Generates a displayable string representing this <see cref="InstallSchedule" />.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return mTimeOfDay.ToShortTimeString() + " on " + mDaysOfWeek.ToString();
            }
            catch (Exception e)
            {
                mLog.Error(e);

                if (!(e is BaseException))
                    throw new GeneralException(e.Message, e);
                else
                    throw;
            }
        }

        /// <summary>
        /// Returns true only on a permitted weekday within four minutes either side of TimeOfDay.
        /// Example: 02:00 allows 01:56 through 02:04 inclusive.
        /// </summary>
        internal bool IsTimeWithinInstallSchedule(DateTime dateTime)
        {
            /* Check whether current day is a permitted day for installation */
            DaysOfWeek currentDayOfWeek = (DaysOfWeek) Enum.Parse(typeof(DaysOfWeek), dateTime.DayOfWeek.ToString(), true);
            // Parsing by name relies on DaysOfWeek names matching System.DayOfWeek names. A single
            // flag is compared because the enum values differ from DayOfWeek numbers.
            if ((currentDayOfWeek & mDaysOfWeek) != currentDayOfWeek)
                return false;

            /* Calculate start time of install window */
            DateTime installWindowStart = new DateTime(dateTime.Year, dateTime.Month,
                dateTime.Day, mTimeOfDay.Hour, mTimeOfDay.Minute, mTimeOfDay.Second);

            // Only the time part of mTimeOfDay is used. The window never spans midnight, so 23:58
            // covers 23:54 through 23:59:59 of that day only.
            DateTime beginInstallWindow = installWindowStart.Subtract(new TimeSpan(0, 4, 0));
            DateTime endInstallWindow = installWindowStart.AddMinutes(4);

            /* Check whether current time is within install window */
            if (dateTime < beginInstallWindow)
            {
                return false;
            }

            if (dateTime > endInstallWindow)
            {
                return false;
            }

            return true;
        }

        #endregion // Methods
    }
}
