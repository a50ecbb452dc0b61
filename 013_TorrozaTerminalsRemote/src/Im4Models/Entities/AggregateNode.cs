using Torroza.Terminals.Remote.Im4Models.Interfaces;
using System;

namespace Torroza.Terminals.Remote.Im4Models.Entities
{
    /// <summary>
    /// Агрегатный узел.
    /// </summary>
    public class AggregateNode : Node, IStatisticsRoute, IDescription
    {
        /// <summary>
        /// Gets количество приборов.
        /// </summary>
        public int DeviceCount { get; private set; }

        /// <summary>
        /// Gets количество успешного считывания.
        /// </summary>
        public int SuccessReadCount { get; private set; }

        /// <summary>
        /// Gets количество иных событий.
        /// </summary>
        public int EventsReadCount { get; private set; }

        /// <summary>
        /// Количество исключений.
        /// </summary>
        public int ExceptionsReadCount { get; private set; }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="AggregateNode"/>.
        /// </summary>
        /// <param name="id">ИД агрегатного узла.</param>
        /// <param name="name">Имя объекта учета Node.Name.</param>
        /// <param name="address">Полный адрес объекта учета Node.Description.</param>
        /// <param name="routeId">ИД обходного маршрута.</param>
        /// <param name="coordinates">Координаты.</param>
        /// <param name="parentId">ИД родительского объекта.</param>
        public AggregateNode(Guid id, string name, string address, Guid routeId, IGpsCoordinate coordinates, Guid parentId) : base(id, name, address, routeId, coordinates, parentId)
        {
        }

        /// <summary>
        /// Метка для сравнения объекта.
        /// </summary>
        /// <param name="node">Объект для сравнения.</param>
        /// <returns>Результат сравнения.</returns>
        protected override bool OnEquals(Node node)
        {
            // The equality hook compares DeviceCount, SuccessReadCount and EventsReadCount.
            // ExceptionsReadCount is not compared, so nodes that differ only in it count as equal
            // here. All four counts start at zero and change only through the Set methods. Route
            // generation sets DeviceCount to the total of the node's children and their subtrees.
            // Because the counts take part in equality, changing them after a node is stored in a
            // hashed collection can change how it compares.
            if (node is AggregateNode asAggregateNode && asAggregateNode.DeviceCount.Equals(this.DeviceCount) && asAggregateNode.SuccessReadCount.Equals(this.SuccessReadCount) && asAggregateNode.EventsReadCount.Equals(this.EventsReadCount))
            {
                return true;
            }

            // Also reached for null or any Node that is not an AggregateNode, because the type
            // pattern fails on both.
            return false;
        }

        /// <summary>
        /// Фабрика создания агрегатного узла.
        /// </summary>
        /// <param name="id">ИД агрегатного узла.</param>
        /// <param name="name">Имя объекта учета Node.Name.</param>
        /// <param name="address">Полный адрес объекта учета Node.Description.</param>
        /// <param name="routeId">ИД обходного маршрута.</param>
        /// <param name="coordinates">Координаты.</param>
        /// <param name="parentId">ИД родительского объекта.</param>
        /// <returns>Агрегатный узел.</returns>
        public static AggregateNode Create(Guid id, string name, string address, Guid routeId, IGpsCoordinate coordinates, Guid parentId) => new AggregateNode(id, name, address, routeId, coordinates, parentId);

        /// <summary>
        /// Установка количества устройств.
        /// </summary>
        /// <param name="deviceCount">Количество устройств.</param>
        public void SetDeviceCount(int deviceCount) => this.DeviceCount = deviceCount;

        /// <summary>
        /// Установка количества успешно считанных устройств.
        /// </summary>
        /// <param name="successReadCount">Количество успешно считанных устройств.</param>
        public void SetSuccessReadCount(int successReadCount) => this.SuccessReadCount = successReadCount;

        /// <summary>
        /// Установка количества устройств с основанием контроля «Нет» (можно интерпретировать, как событие в таком случае).
        /// </summary>
        /// <param name="errorReadCount">Количество устройств с основанием контроля «Нет».</param>
        public void SetEventsReadCount(int errorReadCount) => this.EventsReadCount = errorReadCount;

        /// <summary>
        /// Установка количества обработанных исключений.
        /// </summary>
        /// <param name="exceptionsReadCount">Количество обработанных исключений.</param>
        public void SetExceptionsReadCount(int exceptionsReadCount) => this.ExceptionsReadCount = exceptionsReadCount;
    }
}
