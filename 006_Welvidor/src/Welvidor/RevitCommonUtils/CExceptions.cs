/*
 * Defines status codes for failures while handling parameter definitions, and an exception type
 * that carries one of those codes together with its own message text.
 */
using System;
using Autodesk.Revit;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    #region 列挙子の定義
    /// <summary>
    /// CParamHandlingExceptionクラス用ステータスコード
    /// </summary>
    public enum ParamHandlingStatus
    {
        /// <summary>
        /// 共通パラメータ関係の解析に失敗しました。
        /// </summary>
        PARSING_FAILED,
        /// <summary>
        /// 無効なカテゴリバインディングです。
        /// </summary>
        INVALID_CATEGORY_BINDING,
        /// <summary>
        /// 無効なパートクラスです。
        /// </summary>
        INVALID_PART_CLASS,
        InternalDefinitionNotFound,
        SharedParamFileNotFound,
        SharedParamFileEmpty,
        SharedParamFileInvalid,
        SharedParamNotInFile,
        DuplicateSharedParam,
        RegistryError
    };
    #endregion

    /// <summary>
    /// The base Exception constructor is called without a message, so Message is overridden to
    /// return the stored text. Callers catch this type and read errorCode to tell kinds of failure
    /// apart.
    /// </summary>
    public class EParamHandlingException : Exception
    {
        private ParamHandlingStatus m_errorCode;
        private string m_message;

        public EParamHandlingException(ParamHandlingStatus errorCode, string message)
        {
            m_errorCode = errorCode;
            // message must not be null, because Clone is called on it before anything is stored.
            m_message = (string)message.Clone();
        }

        /// <summary>
        /// エラーコードを返します。
        /// </summary>
        public ParamHandlingStatus errorCode
        {
            get
            {
                return m_errorCode;
            }
        }

        public override string Message
        {
            get
            {
                return m_message;
            }
        }
    }
}
