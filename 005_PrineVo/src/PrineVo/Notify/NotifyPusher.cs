/*
 * Builds a NotifyChungTuEvent from a saved document entity and dispatches it through States,
 * either when notifications are enabled or when the app runs in debug mode.
 */
using TalriRo;
using PrineVo;
using PrineVo.FormExtensions;
using PrineVo.AuditLog;
using NLog;
using System;
using System.Collections.Generic;

namespace PrineVo.Notify
{
    /// <summary>
    /// Đăng to topic
    /// </summary>
    public class NotifyPusher
    {
        public static void Dispatch(FormChungTuEntity entity, EntityEventType topic, AuditType action)
        {
            // Debug mode sends events even when NotifyEnabled is off; otherwise nothing is
            // dispatched.
            if (ThamSoHeThong.NotifyEnabled || GlobalEnv.Debug)
            {
                // The title is always empty, and CreatedDate is local time when dispatched.
                States.Dispatch(new NotifyChungTuEvent
                {
                    Topic = topic,
                    CreatedUser = CurrentUser.User,
                    CreatedDate = DateTime.Now,
                    ID1 = entity.ID1,
                    ID2 = entity.ID2,
                    Action = action,
                    Title = "",
                    Data = entity.NotifyData
                });
            }
        }
    }

    /// <summary>
    /// Mô tả Notify Entity Event
    /// </summary>
    public class NotifyChungTuEvent
    {
        public EntityEventType Topic { get; set; }
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public string CreatedUser { get; set; }
        public DateTime CreatedDate { get; set; }
        public AuditType Action { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Filled from entity.NotifyData; InsertEvent serializes it to JSON.
        /// </summary>
        public Dictionary<string, object> Data { get; set; }
    }
}
