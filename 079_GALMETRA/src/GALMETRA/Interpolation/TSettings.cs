using System;
using System.Collections.Generic;

namespace GALMETRA.Interpolation
{
    /// <summary>
    /// Класс, хранящий все настройки в соответствии с выбранным типом
    /// ВАЖНО. Объект параметров ни в какой момент не может быть пустым или содержать пустые элементы, в противном случае интерпретация прекращает работу.
    /// </summary>
    public abstract class TSettings
    {
        /// <summary>
        /// The string form of the settings is produced and parsed by the subclass.
        /// </summary>
        public string DomSettings { get { return GetDomSettings(); } set { SetDomSettings(value); } }

        /// <summary>
        /// Getters read the protected fields directly, while setters go through abstract methods,
        /// so a subclass setter must assign the field itself or the getter keeps returning the old
        /// value.
        /// </summary>
        public bool LogInt { get { return _log_int; } set { SetLogInt(value); } }

        public double ValueMin { get { return _value_min; } set { SetValueMin(value); } }

        public double ValueMax { get { return _value_max; } set { SetValueMax(value); } }

        public bool RestrictMinValue { get { return _restrict_value_min; } set { SetRestrictMinValue(value); } }

        public bool RestrictMaxValue { get { return _restrict_value_max; } set { SetRestrictMaxValue(value); } }


        /// <summary>
        /// Only the items are removed; the log flag, limits and restrict switches keep their
        /// values.
        /// </summary>
        public void Clear()
        {
            _settings.Clear();
        }

        protected Dictionary<string, TSettingsItem> _settings = new Dictionary<string, TSettingsItem>();
        protected bool _log_int;
        protected bool _restrict_value_min;
        protected bool _restrict_value_max;
        protected double _value_min;
        protected double _value_max;
        /// <summary>
        /// The base class never assigns this, so SettType reports the enum's default until a
        /// subclass sets it.
        /// </summary>
        protected SettingsType _sett_type;

        protected TSettings()
        {
        }

        /// <summary>
        /// Создает объект хранения настроек
        /// </summary>
        /// <param name="type">Тип хранения настроек</param>
        /// <returns>Инициализированный объект</returns>
        public static TSettings Create(SettingsType type)
        {
            TSettings res = null;

            // Xml is the only supported type; any other value throws instead of returning null, so
            // res is never null when returned.
            if(type == SettingsType.Xml)
            {
                res = new XmlSettings(true);
            }
            else
            {
                throw new NotImplementedException($"Unsupported settings type {type}");
            }

            return res;
        }

        /// <summary>
        /// Тип параметров, хранящихся в классе
        /// </summary>
        public SettingsType SettType { get { return _sett_type; } }

        /// <summary>
        /// Доступ для чтения или изменения параметров, хранящихся в классе
        /// </summary>
        public Dictionary<string, TSettingsItem> Settings { get { return _settings; } }

        protected abstract string GetDomSettings();

        protected abstract void SetDomSettings(string new_Settings);

        protected abstract void SetLogInt(bool value);
        protected abstract void SetValueMin(double value);
        protected abstract void SetValueMax(double value);
        protected abstract void SetRestrictMinValue(bool value);
        protected abstract void SetRestrictMaxValue(bool value);

        /// <summary>
        /// Загружает настройки из файла
        /// </summary>
        /// <param name="path">Путь к файлу, содержащему сохраненные настройки</param>
        /// <returns>true - загрузка успешна, false - неудача</returns>
        public abstract bool Load(string path);

        /// <summary>
        /// Сохраняет текущие настройки в файл
        /// </summary>
        /// <param name="path">Путь к файлу, содержащему сохраненные настройки</param>
        /// <returns>true - сохранение успешно, false - неудача</returns>
        public abstract bool Save(string path);

        /// <summary>
        /// Загружает конфигурационный файл по умолчанию
        /// </summary>
        /// <param name="path">Путь к файлу, содержащему сохраненные настройки</param>
        /// <returns>true - загрузка успешна, false - неудача</returns>
        public abstract bool LoadDefault(string path);

        /// <summary>
        /// Осуществляет запись параметров в буфер для последующего сравнения
        /// </summary>
        public abstract void CacheSettings();

        ~TSettings()
        {
        }
    }
}
