using System;
using System.Collections.Generic;
using ZalmeRex.Model.DBTables;

namespace ZalmeRex.Model.Customer.BookingHistory
{
    /// <summary>
    /// Class ViewLabelDTO.
    /// </summary>
    public class ViewLabelDTO
    {
        /// <summary>
        /// Gets or sets the transport payor.
        /// </summary>
        /// <value>The transport payor.</value>
        public Nullable<int> TransportPayor { get; set; }
        /// <summary>
        /// Gets or sets the account no.
        /// </summary>
        /// <value>The account no.</value>
        public string AccountNo { get; set; }
        /// <summary>
        /// Gets or sets the shipper company.
        /// </summary>
        /// <value>The shipper company.</value>
        public string ShipperCompany { get; set; }
        /// <summary>
        /// Gets or sets the collection address.
        /// </summary>
        /// <value>The collection address.</value>
        public List<string> CollectionAddress { get; set; }
        /// <summary>
        /// Gets or sets the destination address.
        /// </summary>
        /// <value>The destination address.</value>
        public List<string> DestinationAddress { get; set; }
        /// <summary>
        /// Gets or sets the origin country.
        /// </summary>
        /// <value>The origin country.</value>
        public string OriginCountry { get; set; }
        /// <summary>
        /// Gets or sets the shipper contact.
        /// </summary>
        /// <value>The shipper contact.</value>
        public string ShipperContact { get; set; }
        /// <summary>
        /// Gets or sets the origin phone.
        /// </summary>
        /// <value>The origin phone.</value>
        public string OriginPhone { get; set; }
        /// <summary>
        /// Gets or sets the label logo path.
        /// </summary>
        /// <value>The label logo path.</value>
        public string LabelLogoPath { get; set; }
        /// <summary>
        /// Gets or sets the bar code path.
        /// </summary>
        /// <value>The bar code path.</value>
        public string BarCodePath { get; set; }
        /// <summary>
        /// Gets or sets the master tracking no.
        /// </summary>
        /// <value>The master tracking no.</value>
        public string MasterTrackingNo { get; set; }
        /// <summary>
        /// Gets or sets the wo reference.
        /// </summary>
        /// <value>The wo reference.</value>
        public string WORef { get; set; }
        /// <summary>
        /// Gets or sets the destination country.
        /// </summary>
        /// <value>The destination country.</value>
        public string DestinationCountry { get; set; }
        /// <summary>
        /// Gets or sets the receiver contact.
        /// </summary>
        /// <value>The receiver contact.</value>
        public string ReceiverContact { get; set; }
        /// <summary>
        /// Gets or sets the dest phone.
        /// </summary>
        /// <value>The dest phone.</value>
        public string DestPhone { get; set; }
        /// <summary>
        /// Gets or sets the bookedin date.
        /// </summary>
        /// <value>The bookedin date.</value>
        public DateTime BookedinDate { get; set; }
        /// <summary>
        /// Gets or sets the type of the package.
        /// </summary>
        /// <value>The type of the package.</value>
        public string PackageType { get; set; }
        /// <summary>
        /// Gets or sets the dimension.
        /// </summary>
        /// <value>The dimension.</value>
        public string Dimension { get; set; }
        /// <summary>
        /// Gets or sets the terms of trade.
        /// </summary>
        /// <value>The terms of trade.</value>
        public string TermsOfTrade { get; set; }
        /// <summary>
        /// Gets or sets the type of the service.
        /// </summary>
        /// <value>The type of the service.</value>
        public string ServiceType { get; set; }
        /// <summary>
        /// Gets or sets the pieces.
        /// </summary>
        /// <value>The pieces.</value>
        public byte Pieces { get; set; }

        /// <summary>
        /// Gets or sets the package history.
        /// </summary>
        /// <value>The package history.</value>
        public IList<PackageHistory> PackageHistory { get; set; }

        /// <summary>
        /// Gets or sets the pallet details.
        /// </summary>
        /// <value>The pallet details.</value>
        public IList<PalletDetails> PalletDetails { get; set; }
        /// <summary>
        /// Gets or sets the weight unit.
        /// </summary>
        /// <value>The weight unit.</value>
        public Nullable<int> WeightUnit { get; set; }
        /// <summary>
        /// Gets or sets the shipment reference.
        /// </summary>
        /// <value>The shipment reference.</value>
        public string ShipmentReference { get; set; }
        /// <summary>
        /// Gets or sets the total weight.
        /// </summary>
        /// <value>The total weight.</value>
        public decimal TotalWeight { get; set; }
        /// <summary>
        /// Gets or sets the shipment contents.
        /// </summary>
        /// <value>The shipment contents.</value>
        public string ShipmentContents { get; set; }

        /// <summary>
        /// Gets or sets the bar code representation text.
        /// </summary>
        /// <value>The bar code representation text.</value>
        public string BarCodeRepresentationText { get; set; }
        /// <summary>
        /// Gets or sets the ServiceDestinationCountryPostCode.
        /// </summary>
        /// <value>The ServiceDestinationCountryPostCode.</value>
        public string ServiceDestinationCountryPostCode { get; set; }
        /// <summary>
        /// Gets or sets the LabelOriginText.
        /// </summary>
        /// <value>The LabelOriginText.</value>
        public string LabelOriginText { get; set; }

        /// <summary>
        /// Gets or sets the label destination routing text.
        /// </summary>
        /// <value>The label destination routing text.</value>
        public string LabelDestinationRoutingText { get; set; }

        /// <summary>
        /// Gets or sets the label origin routing text.
        /// </summary>
        /// <value>The label origin routing text.</value>
        public string LabelOrigniRoutingText { get; set; }
        /// <summary>
        /// Gets or sets the LabelDestinationText.
        /// </summary>
        /// <value>The LabelDestinationText.</value>
        public string LabelDestinationText { get; set; }

        /// <summary>
        /// Gets or sets the routing bar code text representation.
        /// </summary>
        /// <value>The routing bar code text representation.</value>
        public string RoutingBarCodeTextRepresentation { get; set; }
        /// <summary>
        /// Gets or sets the meter no.
        /// </summary>
        /// <value>The meter no.</value>
        public string MeterNo { get; set; }

        /// <summary>
        /// Gets or sets the carrier.
        /// </summary>
        /// <value>The carrier.</value>
        public string Carrier { get; set; }

        /// <summary>
        /// Gets or sets the collection country.
        /// </summary>
        /// <value>The collection country.</value>
        public string CollectionCountry { get; set; }

        /// <summary>
        /// Gets or sets the receiver account number.
        /// </summary>
        /// <value>The receiver account number.</value>
        public string ReceiverAccountNumber { get; set; }

        /// <summary>
        /// Gets or sets the label service description.
        /// </summary>
        /// <value>The label service description.</value>
        public string LabelServiceDescription { get; set; }

        /// <summary>
        /// Gets or sets the label service desc CSS.
        /// </summary>
        /// <value>The label service desc CSS.</value>
        public string LabelServiceDescCSS { get; set; }

        /// <summary>
        /// Gets or sets the Tracking_Yodel_Other_Info.
        /// </summary>
        /// <value>The Tracking_Yodel_Other_Info.</value>
        public List<TrackingYodelOtherInfo> Tracking_Yodel_Other_Info { get; set; }

        /// <summary>
        /// Gets or sets the corner image path.
        /// </summary>
        /// <value>The corner image path.</value>
        public string CornerImagePathYODEL { get; set; }

        /// <summary>
        /// Gets or sets the default image path.
        /// </summary>
        /// <value>The default image path.</value>
        public List<string> DefaultImagePath { get; set; }

        /// <summary>
        /// Gets or sets the yodel service description left.
        /// </summary>
        /// <value>The yodel service description left.</value>
        public string ServiceDescriptionLeft { get; set; }

        /// <summary>
        /// Gets or sets the yodel consignment number.
        /// </summary>
        /// <value>The yodel consignment number.</value>

        public string ConsignmentNumber { get; set; }
        /// <summary>
        /// Gets or sets the package weight.
        /// </summary>
        /// <value>The package weight.</value>
        public string PackageWeight { get; set; }

        /// <summary>
        /// Gets or sets the destination post code.
        /// </summary>
        /// <value>The destination post code.</value>
        public string DestinationPostCode { get; set; }


        /// <summary>
        /// Gets or sets the yodel service description right.
        /// </summary>
        /// <value>The yodel service description right.</value>
        public string ServiceDescriptionRight { get; set; }
        /// <summary>
        /// Gets or sets the destination depot number.
        /// </summary>
        /// <value>The destination depot number.</value>
        public string DestinationDepotNumber { get; set; }
        /// <summary>
        /// Gets or sets the local depot number.
        /// </summary>
        /// <value>The local depot number.</value>
        public string LocalDepotNumber { get; set; }


        /// <summary>
        /// Gets or sets the destination hub zone.
        /// </summary>
        /// <value>The destination hub zone.</value>
        public string DestinationHubZone { get; set; }
        /// <summary>
        /// Gets or sets the overnight services.
        /// </summary>
        /// <value>The overnight services.</value>
        public string OvernightServices { get; set; }
        /// <summary>
        /// Gets or sets the bar code horizontal.
        /// </summary>
        /// <value>The bar code horizontal.</value>
        public string BarCodeHorizontal { get; set; }

        /// <summary>
        /// Gets or sets the bar code vertical.
        /// </summary>
        /// <value>The bar code vertical.</value>
        public string BarCodeVertical { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is old TNT.
        /// </summary>
        /// <value><c>true</c> if this instance is old TNT; otherwise, <c>false</c>.</value>
        public bool IsOldTNT { get; set; }

        /// <summary>
        /// Gets or sets the market and transport payor.
        /// </summary>
        /// <value>The market and transport payor.</value>
        public string MarketAndTransportPayor { get; set; }
        /// <summary>
        /// Gets or sets the free circulation indicator.
        /// </summary>
        /// <value>The free circulation indicator.</value>
        public string FreeCirculationIndicator { get; set; }
        /// <summary>
        /// Gets or sets the sort split indicator.
        /// </summary>
        /// <value>The sort split indicator.</value>
        public string SortSplitIndicator { get; set; }
        /// <summary>
        /// Gets or sets the collection date.
        /// </summary>
        /// <value>The collection date.</value>
        public string CollectionDate { get; set; }
        /// <summary>
        /// Gets or sets the origin depot number.
        /// </summary>
        /// <value>The origin depot number.</value>
        public string OriginDepotNumber { get; set; }
        /// <summary>
        /// Gets or sets the option detail.
        /// </summary>
        /// <value>The option detail.</value>
        public string OptionDetail { get; set; }
        /// <summary>
        /// Gets or sets the routing detail.
        /// </summary>
        /// <value>The routing detail.</value>
        public string RoutingDetail { get; set; }
        /// <summary>
        /// Gets or sets the sort detail.
        /// </summary>
        /// <value>The sort detail.</value>
        public string SortDetail { get; set; }

        /// <summary>
        /// Gets or sets the cluster code.
        /// </summary>
        /// <value>The cluster code.</value>
        public string ClusterCode { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is transport detail highlighted.
        /// </summary>
        /// <value><c>true</c> if this instance is transport detail highlighted; otherwise, <c>false</c>.</value>
        public bool IsTransportDetailHighlighted { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is free circulation highlighted.
        /// </summary>
        /// <value><c>true</c> if this instance is free circulation highlighted; otherwise, <c>false</c>.</value>
        public bool IsFreeCirculationHighlighted { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is weight detail highlighted.
        /// </summary>
        /// <value><c>true</c> if this instance is weight detail highlighted; otherwise, <c>false</c>.</value>
        public bool IsWeightDetailHighlighted { get; set; }
        /// <summary>
        /// Gets or sets the class to clusted code.
        /// </summary>
        /// <value>The class to clusted code.</value>
        public string ClassToClustedCode { get; set; }
        /// <summary>
        /// Gets or sets the dest country code.
        /// </summary>
        /// <value>The dest country code.</value>
        public string DestCountryCode { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is reverse video.
        /// </summary>
        /// <value><c>true</c> if this instance is reverse video; otherwise, <c>false</c>.</value>
        public bool IsReverseVideo { get; set; }
        /// <summary>
        /// Gets or sets the page break.
        /// </summary>
        /// <value>The page break.</value>
        public string PageBreak { get; set; }

        /// <summary>
        /// Gets or sets the upsg description.
        /// </summary>
        /// <value>The upsg description.</value>
        public string UPSGDescription { get; set; }
        /// <summary>
        /// Gets or sets the upsg payment.
        /// </summary>
        /// <value>The upsg payment.</value>
        public string UPSGPayment { get; set; }
        /// <summary>
        /// Gets or sets the upsgservice indicator.
        /// </summary>
        /// <value>The upsgservice indicator.</value>
        public string UPSGserviceIndicator { get; set; }
        /// <summary>
        /// Gets or sets the upsg legal text.
        /// </summary>
        /// <value>The upsg legal text.</value>
        public string UPSGLegalText { get; set; }
        /// <summary>
        /// Gets or sets the upsg shipper reference.
        /// </summary>
        /// <value>The upsg shipper reference.</value>
        public string UPSGShipperReference { get; set; }
        /// <summary>
        /// Gets or sets the upsg consignee reference.
        /// </summary>
        /// <value>The upsg consignee reference.</value>
        public string UPSGConsigneeReference { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is fragile.
        /// </summary>
        /// <value><c>true</c> if this instance is fragile; otherwise, <c>false</c>.</value>
        public bool IsFragile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is non stackable.
        /// </summary>
        /// <value><c>true</c> if this instance is non stackable; otherwise, <c>false</c>.</value>
        public bool IsNonStackable { get; set; }
    }
}
