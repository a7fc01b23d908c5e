/*
 * Sends mail over SMTP, taking the server, sender, password and recipient from LocalSet. sendMail
 * writes one line per missing-data row. sendMailTest sends the subject as the body and returns
 * "true" on success or the exception message on failure.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Mail;
using System.Text;
using Comm.Tables;

namespace Comm
{
    /// <summary>
    /// 邮件提醒
    /// </summary>
    public static class Other
    {
        /// <summary>
        /// 将未采集的数据以邮件发送给接收人
        /// </summary>
        public static void sendMail(LocalSet ls, DataTable dtData)
        {
            StringBuilder body = new StringBuilder("以下数据应采集而未采集：\r\n");
            // Every row must have all six named columns, otherwise the DataRow indexer throws. An
            // empty table still sends a mail containing only the heading line.
            foreach (DataRow dr in dtData.Rows)
                body.AppendFormat("单位:{0}  经销商:{1}  采集单体:{2}  期间:{3}~{4}  日期:{5}\r\n",
                    dr["CompanyName"], dr["DistributorName"], dr["CJDXMC"], dr["QSRQ"], dr["JSRQ"], dr["DCDate"]);
            send(ls, "数据采集提醒", body.ToString());
        }

        /// <summary>
        /// 发送测试邮件，成功返回"true"，否则返回错误信息
        /// </summary>
        public static string sendMailTest(LocalSet ls, string subject)
        {
            try
            {
                send(ls, subject, subject);
                return "true";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// 经SMTP服务器（_SMAIL，可带":端口"）由_SMAILUSER发给_RMAIL
        /// </summary>
        private static void send(LocalSet ls, string subject, string body)
        {
            // For example, "mailhost:465" gives host "mailhost" and port 465, while a value
            // without a colon uses port 25. A non-numeric port makes int.Parse throw, and
            // sendMailTest returns that message.
            string[] server = ls._SMAIL.Split(':');
            using (SmtpClient client = new SmtpClient(server[0], server.Length > 1 ? int.Parse(server[1]) : 25))
            using (MailMessage mail = new MailMessage(ls._SMAILUSER, ls._RMAIL, subject, body))
            {
                mail.BodyEncoding = Encoding.UTF8;
                mail.SubjectEncoding = Encoding.UTF8;
                // The sender address also serves as the login user name.
                client.Credentials = new NetworkCredential(ls._SMAILUSER, ls._SMAILPASSWORD);
                client.Send(mail);
            }
        }
    }
}
