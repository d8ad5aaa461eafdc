/*
 * Mirrors the manifest's security element as plain settable string properties and copies it field
 * by field to and from the generated Security type. LoadSecurityInformation reads a Security, and
 * SetSecurity builds a new one. Three members change names between the two shapes: password maps
 * to HashedPassword, question to SecurityQuestion and answer to HashedAnswer. The rest keep their
 * names.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Persistence
{
    public class SecurityData
    {   
       private string type;
       private string version;
       private string hashedPassword;
       private string encryptedPassword;
       private string securityQuestion;
       private string hashedAnswer;
       private string ip;
       private string ia;
       private string ka;
       private string kp;
       private string pad;

       public string Type { get { return type; } set { type = value; } }
       public string Version { get{return version;} set{version=value;}}
       public string HashedPassword { get { return hashedPassword; } set { this.hashedPassword = value; } }
       public string EncryptedPassword { get { return encryptedPassword; } set { this.encryptedPassword = value; } }
       public string SecurityQuestion { get { return securityQuestion; } set { this.securityQuestion = value; } }
       public string HashedAnswer { get { return hashedAnswer; } set { this.hashedAnswer = value; } }
       public string IP { get{return ip;}set{this.ip=value;}}
       public string IA {get{return ia;}set{this.ia=value;}}
       public string KA{get{return ka;}set{this.ka=value;}}
       public string KP{get{return kp;}set{this.kp=value;}}
       public string Pad{get{return pad;}set{this.pad=value;}}

       /// <summary>
       /// sec must be non-null. Values are copied exactly as given, with no hashing, encryption or
       /// validation here.
       /// </summary>
       protected internal void LoadSecurityInformation(Security sec)
       {
           type = sec.type;
           version = sec.version;
           hashedPassword = sec.password;
           encryptedPassword = sec.encryptedPassword;
           securityQuestion = sec.question;
           hashedAnswer = sec.answer;
           ip = sec.ip;
           ia = sec.ia;
           kp = sec.kp;
           ka = sec.ka;
           pad = sec.pad;
       }

       protected internal Security SetSecurity()
       {
           // A fresh Security is built on each call, so later changes to this object do not alter
           // XML already built from it.
           Security security = new Security()
           {
               type = this.type,
               version=this.version,
               password = this.hashedPassword,
               encryptedPassword = this.encryptedPassword,
               question = this.securityQuestion,
               answer = this.hashedAnswer,
               ip = this.ip,
               ia = this.ia,
               ka = this.ka,
               kp = this.kp,
               pad = this.pad
           };

           return security;
       }
    }
}
