/*
 * Connects socket events to data handlers: each registration listens on one event name and replies
 * on a second. A DataTable result becomes a row list through DataUtil.TableToList and is sent as
 * Json.NET text, while other results are serialized directly. Failures are logged and answered
 * with an empty string, so the caller still gets a reply. Subclasses register in their
 * constructors, after this base constructor has stored the socket.
 */
using PrineVo;
using TalriRo;
using WelteRex;
using NLog;
using Quobject.SocketIoClientDotNet.Client;
using System;
using System.Data;
using System.Diagnostics;
using Newtonsoft.Json;

namespace RenneNia.Publishers
{
    abstract class BasePublisher
    {
        static Logger logger = LogManager.GetCurrentClassLogger();
        protected Socket Client;
        protected InsightsConfig config;

        protected BasePublisher(Socket client, InsightsConfig config)
        {
            Client = client;
            this.config = config;
        }

        /// <summary>
        /// The raw payload reaches the handler as text, or null when none arrives, and the handler
        /// must return a DataTable.
        /// </summary>
        public void Register(string toWin, string fromWin, Func<string, DataTable> handler)
        {
            Client.On(toWin, (data) =>
            {
                logger.Debug("On [{0}], emit [{1}], data: {2}", toWin, fromWin, data);
                try
                {
                    var dt = handler(data == null ? null : data.ToString());
                    var dic = DataUtil.TableToList(dt);
                    Client.Emit(fromWin, JsonConvert.SerializeObject(dic));
                }
                catch (Exception e) { logger.Error("Error while get data for event: {0}, {1}, {2}",fromWin, e.Message, e.StackTrace);
                    Client.Emit(fromWin, "");
                }

            });
        }

        public void Register<T>(string toWin, string fromWin, Func<T, Object> handler)
        {
            Client.On(toWin, (data) =>
            {
                logger.Debug("On [{0}], emit [{1}], data: {2}", toWin, fromWin, data);
                try
                {
                    // If parsing fails the error is only logged and the handler still runs with
                    // default(T), null for class requests; loaders such as HomeLoader then throw
                    // on reading its dates, which lands in the outer catch and emits an empty
                    // string.
                    T request = default(T);
                    try
                    {
                        request = JsonConvert.DeserializeObject<T>(data == null ? null : data.ToString());
                    }
                    catch (Exception e)
                    {
                        logger.Error("Error while parse request {0}, {1}", e.Message, e.StackTrace);
                    }

                    var obj = handler(request);
                    if (obj is DataTable)
                    {
                        Client.Emit(fromWin, JsonConvert.SerializeObject(DataUtil.TableToList((DataTable)obj)));
                    }
                    else
                    { 
                        Client.Emit(fromWin, JsonConvert.SerializeObject(obj));
                    }
                }
                catch (Exception e) { logger.Error("Error while get data for event: {0}, {1}, {2}", fromWin, e.Message, e.StackTrace);
                    Client.Emit(fromWin, "");
                }

            });
        }

        /// <summary>
        /// Both name-based overloads derive the listen and reply event names from config and the
        /// short name through InsightsService.
        /// </summary>
        public void Register(string name, Func<string, DataTable> handler)
        {
            Register(InsightsService.ToWinEvent(config, name), InsightsService.FromWinEvent(config, name), handler);
        }

        public void Register<T>(string name, Func<T, Object> handler)
        {
            Register(InsightsService.ToWinEvent(config, name), InsightsService.FromWinEvent(config, name), handler);
        }
    }

}
